/*
 * Shows a tooltip above a target character and keeps the subtask running while the tooltip task
 * runs. Execute records the active finger count, launches a GameMapTooltipTask through the task
 * manager and hides its icon. It also starts two coroutines: one cancels when the finger count
 * changes, the other after three seconds. Cancel stops the tooltip task and both coroutines, while
 * Pause and Resume forward to the tooltip task. Setup must run before Execute, since both read the
 * resolved services and target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Misc;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Game.Characters.Controller;
using Calnorex.Game.View.Tooltips;

namespace Calnorex.Game.Tasks.Misc
{
	public class ShowTooltipSubTask : AbstractSubTask 
	{
		private InputFacade inputFacade;
		private TaskManager taskManager;
		private CoroutineRunner coroutineRunner;
		/// <summary>
		/// Status of the running tooltip; cleared to null when cancelled.
		/// </summary>
		private TaskStatus tooltipTask;
		/// <summary>
		/// Finger count taken at launch, compared each frame by EvalFingerInput.
		/// </summary>
		private int fingerCount;
		private CharacterActorController target;

		private Coroutine evalFingerCoroutine;
		private Coroutine waitToCloseTooltipCoroutine;

		public ShowTooltipSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{

		}

		public override IEnumerator Update()
		{
			Setup();

			Execute ();

			while (tooltipTask != null && tooltipTask.Running)
			{
				yield return null;
			}
		}

		private void Setup()
		{
			taskManager = Context.Instance.GetObject<TaskManager>("taskManager");
			target = GetParameterValue<CharacterActorController>("target");

	        inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
			coroutineRunner = Context.Instance.GetObject<CoroutineRunner>("coroutineRunner");
		}

		private void Execute()
		{
			// Only launches when no tooltip is running, so calling Execute again while one runs
			// does not add a second tooltip.
			if (tooltipTask == null || !tooltipTask.Running)
			{
				fingerCount = inputFacade.ActiveFingersCount;

				var tooltipInfoTask = GetInfoTask();

				tooltipTask = taskManager.Execute(tooltipInfoTask, string.Empty);

				// The cast requires the task from GetInfoTask to be a LevitateIconTask, because
				// its Icon holds the tooltip component.
				var levitateTask = (LevitateIconTask) tooltipInfoTask;

				var tootlip = levitateTask.Icon.GetComponent<BasicTootlip>();

				tootlip.ShowIcon(false);

				evalFingerCoroutine = coroutineRunner.Execute(EvalFingerInput());
				waitToCloseTooltipCoroutine = coroutineRunner.Execute(WaitToCloseTooltip());
			}
		}

		private ITask GetInfoTask()
		{
			var typeMessage = GetParameterValue<string>("typeMessage");

			var preferences = new Dictionary<string, object>();
			preferences.Add("type", typeMessage);

			// The tooltip sits 3 units above the anchor, and the message type is passed under the
			// "type" key.
			return new GameMapTooltipTask(GetAnchor(), new Vector3(0,3,0), null, "Popups/UpcomingFeatureTooltip", preferences);
		}

		private Transform GetAnchor()
		{
			var anchorName = GetParameterValue<string>("anchorName");

			var viewController = target.GetComponentInChildren<ActorViewController>();

			return viewController.GetAnchor(anchorName);
		}

		private IEnumerator EvalFingerInput()
		{
			// Any change ends the wait, whether a finger was added or lifted.
			while (fingerCount == inputFacade.ActiveFingersCount)
			{
				yield return null;
			}

			Cancel();
		}

		private IEnumerator WaitToCloseTooltip()
		{
			// WaitForSeconds counts scaled game time.
			yield return new WaitForSeconds(3);

			Cancel();
		}

		/// <summary>
		/// Each handle is nulled after stopping, so a second Cancel skips it.
		/// </summary>
		private void StopCoroutines()
		{
			if (evalFingerCoroutine != null)
			{
				coroutineRunner.StopCoroutine(evalFingerCoroutine);
				evalFingerCoroutine = null;
			}

			if (waitToCloseTooltipCoroutine != null)
			{
				coroutineRunner.StopCoroutine(waitToCloseTooltipCoroutine);
				waitToCloseTooltipCoroutine = null;
			}
		}

		private void CancelTooltipTask()
		{
			if (tooltipTask != null) 
			{
				tooltipTask.Cancel();
				tooltipTask = null;
			}
		}

		public override void Cancel()
		{
			// The base cancel runs first, then the tooltip task, then the coroutines.
			base.Cancel();

			CancelTooltipTask();

			StopCoroutines();
		}

		public override void Pause()
		{
			if (tooltipTask != null)
			{
				tooltipTask.Pause();
			}
		}

		public override void Resume()
		{
			if (tooltipTask != null)
			{
				tooltipTask.Resume();
			}
		}

	}
}
