/*
 * Moves a Transform between two positions over a duration, easing each axis with its own function.
 * Constructors fill the fields directly; with a parameter dictionary, setupData overwrites them
 * when Update starts. Update is a coroutine that writes one interpolated position per frame and
 * ends by writing the exact end position.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.View;
using static Calnorex.Commons.Utils.View.Easing.Float;
using System.Reflection;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Tween
{
	public class TweenPositionSubTask : AbstractSubTask
	{
		readonly protected ILog log = LogManager.GetLogger (MethodBase.GetCurrentMethod().DeclaringType);
	
		protected Transform target;
		protected Vector3	from;
		protected Vector3	to;
		protected float	duration;
		/// <summary>
		/// Only setupData sets this, so tasks built through the constructors move the world
		/// position.
		/// </summary>
		protected bool local;
		protected EaseFunction	fnx;
		protected EaseFunction	fny;
		protected EaseFunction	fnz;

		public TweenPositionSubTask (Transform target, Vector3 to)
			: this (target, target.transform.position, to, 2f, EaseNone, EaseNone, EaseNone)
		{
		}
	
		public TweenPositionSubTask (Transform target, Vector3 to, float duration)
			: this (target, target.transform.position, to, duration, EaseNone, EaseNone, EaseNone)
		{
		}
	
		public TweenPositionSubTask (Transform target, Vector3 from, Vector3 to, float duration)
			: this (target, from, to, duration, EaseNone, EaseNone, EaseNone)
		{
		}

		public TweenPositionSubTask (Transform target, Vector3 from, Vector3 to, float duration, EaseFunction fn)
			: this (target, from, to, duration, fn, fn, fn)
		{
		}
		
		public TweenPositionSubTask (Transform target, Vector3 from, Vector3 to, float duration,
		                                  EaseFunction fnx, EaseFunction fny, EaseFunction fnz)
			: base (null)	
		{
			this.duration	= duration;
			this.to			= to;
			this.from		= from;
			this.target		= target;
			this.fnx		= fnx;
			this.fny		= fny;
			this.fnz		= fnz;
		}

		public TweenPositionSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}

		public override IEnumerator Update ()
		{
			setupData();

			if (target != null) {
				
				float totalTime 	= this.duration;
				float elapsedTime = 0;
				
				// t = elapsed / duration; with duration 2 and 0.5-second frames it takes 0, 0.25,
				// 0.5, 0.75 and 1 before the loop ends.
				while (elapsedTime <= totalTime) {
					var t = elapsedTime / totalTime;
					Vector3 tempPos = new Vector3();

					tempPos.x = Easing.Tween (from.x, to.x, t, fnx);
					tempPos.y = Easing.Tween (from.y, to.y, t, fny);
					tempPos.z = Easing.Tween (from.z, to.z, t, fnz);
					
					// Checked each frame because the target may be destroyed while the coroutine
					// waits between frames.
					if (target != null) {
						if (local) {
							target.transform.localPosition = tempPos;
						} else {
							target.transform.position = tempPos;
						}
					}
					elapsedTime += Time.deltaTime;
					yield return null;
				}
				
				// The last t is usually below 1, so this write lands exactly on to.
				if (target != null) {
					if (local) {
						target.transform.localPosition = to;
					} else {
						target.transform.position = to;
					}
				}
			}
		}

		protected void setupData()
		{
			if (HasParameters) {
				duration = GetParameterValue<float>("duration");
				target = TryGetParameterValue<Transform>("target", null);
				to = GetParameterValue<Vector3>("to");
		                // Read before from, whose default is the local position when local is
		                // true, the world position otherwise, and zero without a target.
		                local = TryGetParameterValue("local", false);
				from = TryGetParameterValue("from", (target == null) ? Vector3.zero : 
		                        (!local) ? target.transform.position : target.transform.localPosition);

				// One easing name covers all axes. Per-axis names need both easingX and easingY,
				// and z then gets no easing. Otherwise no axis is eased. Names are looked up in
				// EaseByType.
				if (HasParameterValue("easing")) {
					EaseFunction easing = EaseByType[GetParameterValue<string>("easing")];
					fnx = easing;
					fny = easing;
					fnz = easing;
				}else if (HasParameterValue("easingX") && HasParameterValue("easingY")) {
					fnx = EaseByType[GetParameterValue<string>("easingX")];
					fny = EaseByType[GetParameterValue<string>("easingY")];
					fnz = EaseNone;
				} else {
					fnx = EaseNone;
					fny = EaseNone;
					fnz = EaseNone;
				}
			}
		}
	}
}
