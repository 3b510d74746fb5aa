/*
 * Floats a UI icon straight up while fading it out, then destroys it. Start reads the icon's
 * widget and makes it pixel perfect, computes the end point, and builds a concurrent group holding
 * a position tween and an alpha tween. Update moves the icon under the camera's layer root, steps
 * the group to its end and then calls Success. The icon is destroyed on both success and cancel,
 * so once started the task owns it.
 */
using EaseFloat = Calnorex.Commons.Utils.View.Easing.Float;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Tween;

namespace Calnorex.Commons.Tasks.Tween
{
	public class ElevateWidgetTask : AbstractTask
	{
		private ISubTaskGroup task;
		
		protected Vector3 from;
		protected Vector3 to;
		
		private float duration;
		private float speed;
		
		protected GameObject icon;
		protected UIWidget widget;
		
		public ElevateWidgetTask(GameObject icon, Vector3 from, float duration, float speed)
		{
			this.icon = icon;
			this.from = from;
			this.duration = duration;
			this.speed = speed;
		}
		
		public override void Start(Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);
			
			SetupView();
			SetupDestination();
			SetupTaskList();
		}
		
		public override IEnumerator Update()
		{
			Vector3 oldLocalScale = icon.transform.localScale;
			// Setting parent keeps the world scale by changing localScale, so the saved local
			// scale is written back after the move.
			icon.transform.parent = CameraControllerProxy.Instance.GetLayerManager().transform;
			icon.transform.localScale = oldLocalScale;
			
			IEnumerator t = task.Update();
			while (t.MoveNext())
			{
				yield return t.Current;
			}
			
			Success();
		}
		
		protected override void Success()
		{
			UnityEngine.Object.Destroy(icon);
			
			base.Success();
		}
		
		public override void Cancel()
		{
			UnityEngine.Object.Destroy(icon);
			
			base.Cancel();
		}
		
		private void SetupView()
		{
			widget = icon.GetComponent<UIWidget>();
			widget.MakePixelPerfect();
		}
		
		private void SetupDestination()
		{
			// The end point lies speed times duration above the start; for example, speed 50 and
			// duration 2 put it 100 units above from.
			to = from + Vector3.up * speed * duration;
		}
		
		private void SetupTaskList()
		{
			task = new ConcurrentSubTaskGroup();
			task.AddSubTask(new TweenPositionSubTask(icon.transform, from, to, duration, EaseFloat.EaseOutCubic));
			// Both tweens use the same duration, so the icon reaches its end point as it becomes
			// fully transparent.
			task.AddSubTask(new TweenAlphaWidgetSubTask(widget, 0, duration, EaseFloat.EaseInOutCubic));
		}
	}
}
