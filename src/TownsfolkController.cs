/*
 * A townsperson linked to a home building. Each time the home's state name changes, it wanders if
 * the home is producing; otherwise it stops and shows a floating icon of the produced item. While
 * that icon task runs, the tooltip is not shown.
 */
using UnityEngine;
using Calnorex.Game.Tasks.Misc;
using Calnorex.Commons.Tasks;

[AddComponentMenu("ZCode/Controllers/TownsfolkController")]
public class TownsfolkController : TownCharacterController {
	private const float INITIAL_WANDERING_DELAY = 2.5f;
	
	private string lastHomeStateName;
	private TaskStatus rewardBalloonTask;
	
	// Object Properties
	public HouseBuildingController Home { get; private set; }
	private bool ShowingRewardBalloon {
		get { return rewardBalloonTask != null && !rewardBalloonTask.Completed; }
	}
	
	// TooltipController Overrides
	protected override string TooltipType {
		get { return "Townfolk"; }
	}
	
	protected override string TooltipAnchor {
		get { return "iconContainer"; }
	}
	
	#region Controller Overrides
	protected override void Init() {
		base.Init();
	}
	
	public void SetHome(HouseBuildingController house) {
		Home = house;
	}
	
	protected override void ShowTooltip() {
		if(!ShowingRewardBalloon) {
			base.ShowTooltip();
		}
	}

	private void StateChanged() {
		if(Home.IsProducing) {
			// The balloon task is checked before RemoveRewardBalloon clears it. Wandering
			// therefore starts at once after a balloon, and waits 2.5 s the first time.
			StartWandering(rewardBalloonTask != null ? 0 : INITIAL_WANDERING_DELAY);
			RemoveRewardBalloon();
		} else {
			StopWandering();
			ShowRewardBalloon();
		}
	}
	
	private void ShowRewardBalloon() {
		Transform anchor = viewController.GetAnchor("iconContainer");
		// For example, a produced item "Wheat" gives the icon name "WheatIcon".
		string itemName = Home.GetProducedItemName() + "Icon";
		rewardBalloonTask = taskManager.Execute(new GameLevitateIconTask(itemName, string.Empty, anchor, 0, InteractionStrategy), TaskExecutionOption.None, TaskExecutionLoop.LateUpdate, string.Empty);
	}
	
	private void RemoveRewardBalloon() {
		if(ShowingRewardBalloon) {
			rewardBalloonTask.Cancel();
		}
		rewardBalloonTask = null;
	}
	
	protected override void Updating() {
		base.Updating();
		// lastHomeStateName starts null, so the first update with a home normally runs
		// StateChanged.
		if(Home != null && lastHomeStateName != Home.CurrentStateName) {
			lastHomeStateName = Home.CurrentStateName;
			StateChanged();
		}
	}

	protected override void Removing() {
		base.Removing();
		RemoveRewardBalloon();
	}
	#endregion
}
