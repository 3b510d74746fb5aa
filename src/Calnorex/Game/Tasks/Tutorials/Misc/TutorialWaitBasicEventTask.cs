/*
 * Waits until the event manager raises an event whose type is named by the event parameter,
 * optionally restricted to targetId. The type is resolved by name through ReflectionHelper, a
 * handler is registered, and Update yields each frame until OnEvent clears waiting and unregisters
 * the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Reflection;

namespace Calnorex.Game.Tasks.Tutorials.Misc
{
	public class TutorialWaitBasicEventTask : AbstractSubTask
	{
		private Type eventType;
		private object targetId;
		private bool waiting;
		private BasicEventManager eventManager;

		public TutorialWaitBasicEventTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) {}

		public override IEnumerator Update() {
			string typeName = GetParameterValue<string>("event");
			targetId = TryGetParameterValue<object>("targetId", null);
			eventType = ReflectionHelper.GetCustomType(typeName);
			eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
			eventManager.AddHandler<BasicEventArgs>(eventType, OnEvent, targetId);
			waiting = true;
			while (waiting) {
				yield return null;
			}
		}

		/// <summary>
		/// Runs from the event manager's dispatch, not inside Update; the loop sees waiting as
		/// false on its next frame and ends.
		/// </summary>
		private void OnEvent(object sender, BasicEventArgs args) {
			waiting = false;
			eventManager.RemoveHandler<BasicEventArgs>(eventType, OnEvent);
		}
	}
}
