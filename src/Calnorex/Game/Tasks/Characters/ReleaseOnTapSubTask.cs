/*
 * Makes a character tappable and, on each tap, starts another configured task by name with a copy
 * of this sub-task's parameters. Update runs Setup once and then yields forever, so the sub-task
 * stays alive until Cancel ends it. Cancel, Pause and Resume are forwarded to whichever launched
 * task is still held.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.Facades.Characters;

namespace Calnorex.Game.Tasks.Characters
{
	public class ReleaseOnTapSubTask : AbstractSubTask
	{
		private TaskConfiguredManager manager;

		private string taskName;

		private TaskParameterList taskParameterList;

		private TaskStatus taskStatus;

		private CharacterActorController target;

		private TownCharacterInteractionStrategy interactive;

		public ReleaseOnTapSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// Never completes by itself; the endless yield keeps the tap handler active until Cancel.
		/// </summary>
		public override IEnumerator Update()
		{
			Setup();

			while (true)
			{
				yield return null;
			}
		}

		/// <summary>
		/// target must be read first, because SetupInteraction and SetupBoxColliders both look up
		/// components under it.
		/// </summary>
		private void Setup()
		{
			target = GetParameterValue<CharacterActorController>("target");
			manager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
			taskName = GetParameterValue<string>("taskName");
			SetupParameterObject();
			SetupInteraction();
			SetupBoxColliders();
		}

		private void SetupInteraction()
		{
			interactive = target.gameObject.GetComponentInChildren<TownCharacterInteractionStrategy>();
			interactive.TapDelegate = OnTapped;
		}

		private void SetupBoxColliders()
		{
			// The true argument includes colliders on inactive children.
			var boxColliders = target.gameObject.GetComponentsInChildren<BoxCollider>(true);
			foreach (var boxCollider in boxColliders)
			{
				boxCollider.enabled = true;
			}
		}

		/// <summary>
		/// A tap starts the task only when none is held or the held one has stopped running, so
		/// taps during a run are ignored and the first tap afterwards starts it again.
		/// </summary>
		private void OnTapped()
		{
			if (taskStatus == null || !taskStatus.Running)
			{
				taskStatus = manager.Execute(taskName, taskParameterList, Owner.GetStatus().Scope);
			}
		}

		private void SetupParameterObject()
		{
			// Every parameter of this sub-task, including target and taskName, is copied into the
			// list handed to the launched task.
			taskParameterList = new TaskParameterList();
			foreach (var param in Parameters.Values)
			{
				var parameter = new TaskParameter(param.Name, param.Value);
				taskParameterList.AddParameter(parameter);
			}
		}

		/// <summary>
		/// Cancels the launched task and unhooks the tap delegate so later taps no longer reach
		/// this instance.
		/// </summary>
		public override void Cancel()
		{
			base.Cancel();
			if (taskStatus != null)
			{
				taskStatus.Cancel();
				taskStatus = null;
			}
			if (interactive != null)
			{
				interactive.TapDelegate = null;
			}
		}

		public override void Pause()
		{
			base.Pause();
			if (taskStatus != null)
			{
				taskStatus.Pause();
			}
		}

		public override void Resume()
		{
			base.Resume();
			if (taskStatus != null)
			{
				taskStatus.Resume();
			}
		}
	}
}
