/*
 * Scales a Transform's localScale from one vector to another over a duration, with a separate ease
 * function per axis. Constructors fill the fields directly. With a parameter dictionary, SetupData
 * overwrites them at the start of Update and reads loosely typed values through the Get and TryGet
 * helpers. Update yields once per frame and ends by writing the exact end scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.View;
using static Calnorex.Commons.Utils.View.Easing.Float;
using log4net;
using UnityEngine;

namespace Calnorex.Commons.Tasks.Tween
{
	public class TweenSizeSubTask : AbstractSubTask
	{
		private Transform target;
		private Vector3	from;
		private Vector3	to;
		private float	duration;
		private EaseFunction	fnx;
		private EaseFunction	fny;
		private EaseFunction	fnz;

		/// <summary>
		/// Starts from the target's current localScale and runs 2 seconds with no easing on any
		/// axis.
		/// </summary>
		public TweenSizeSubTask (Transform target, Vector3 to)
			: this (target, target.transform.localScale, to, 2f, EaseNone, EaseNone, EaseNone)
		{
		}
	
		public TweenSizeSubTask (Transform target, Vector3 to, float duration)
			: this (target, target.transform.localScale, to, duration, EaseNone, EaseNone, EaseNone)
		{
		}
	
		public TweenSizeSubTask (Transform target, Vector3 to, float duration, EaseFunction fn)
			: this (target, target.transform.localScale, to, duration, fn, fn, fn)
		{
		}
	
		public TweenSizeSubTask (Transform target, Vector3 from, Vector3 to)
			: this (target, from, to, 2f, EaseNone, EaseNone, EaseNone)
		{
		}

		public TweenSizeSubTask (Transform target, Vector3 from, Vector3 to, float duration, EaseFunction fn)
			: this (target, from, to, duration, fn, fn, fn)
		{
		}
		
		public TweenSizeSubTask (Transform target, Vector3 from, Vector3 to, float duration,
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

		public TweenSizeSubTask (Dictionary<string, ITaskParameter> parameters)
			: base (parameters)
		{
		}

		public override IEnumerator Update ()
		{
			SetupData ();

			float totalTime 	= this.duration;
			float elapsedTime = 0;
			
			// t = elapsedTime / duration. The loop's last t is usually below 1, so the assignment
			// after it lands exactly on to.
			while (elapsedTime <= totalTime) {
				var t = elapsedTime / totalTime;
				Vector3 tempSize = new Vector3();
				tempSize.x = Easing.Tween (from.x, to.x, t, fnx);
				tempSize.y = Easing.Tween (from.y, to.y, t, fny);
				tempSize.z = Easing.Tween (from.z, to.z, t, fnz);
				target.transform.localScale = tempSize;
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			
			target.transform.localScale = to;
		}

		private void SetupData()
		{
			if (HasParameters) {
				// Values are cast straight to their types, so duration must hold a float and the
				// easing entries must hold EaseFunction delegates themselves, not names.
				duration = (float)GetParameterValue("duration");
				target = GetTransformParam ("target");
				to = GetVector3Param ("to");
				// from defaults to the target's current localScale, so target must be read first.
				from = TryGetVector3Param ("from", target.transform.localScale);
				
				if (HasParameterValue("easing")) {
					EaseFunction easing = (EaseFunction) GetParameterValue("easing");
					fnx = easing;
					fny = easing;
					fnz = easing;
				} else if (HasParameterValue("easingX") && HasParameterValue("easingY")) {
					fnx = (EaseFunction) GetParameterValue("easingX");
					fny = (EaseFunction) GetParameterValue("easingY");
					fnz = EaseNone;
				} else {
					fnx = EaseNone;
					fny = EaseNone;
					fnz = EaseNone;
				}
			}
		}

		/// <summary>
		/// Accepts a MonoBehaviour, returning its transform, or a Transform itself; any other value
		/// fails the cast.
		/// </summary>
		private Transform GetTransformParam(string name) {
			object target = GetParameterValue (name);
			if (target is MonoBehaviour) {
				return (target as MonoBehaviour).transform;
			} else {
				return (Transform)target;
			}
		}

		/// <summary>
		/// A float becomes a uniform vector, e.g. 2 gives (2, 2, 2); otherwise the value must be a
		/// Vector3.
		/// </summary>
		private Vector3 GetVector3Param(string name) {
			object value = GetParameterValue(name);
			if (value is float) {
				return Vector3.one * (float) value;
			} else {
				return (Vector3) value;
			}
		}
		
		/// <summary>
		/// Like GetVector3Param, but it also accepts the strings "one" and "zero". Any other string
		/// throws, and a missing value yields defaultValue.
		/// </summary>
		private Vector3 TryGetVector3Param(string name, Vector3 defaultValue) {
			if (HasParameterValue (name)) {
				object value = GetParameterValue(name);
				if (value is float) {
					return Vector3.one * (float) value;
				} else if (value is String){
					if (value.ToString () == "one") {
						return Vector3.one;
					} else if (value.ToString () == "zero") {
						return Vector3.zero;
					} else {
						throw new Exception ("invalid param: " + value.ToString ());
					}
				} else {
					return (Vector3) value;
				}
			} else {
				return defaultValue;
			}
		}
	}
}
