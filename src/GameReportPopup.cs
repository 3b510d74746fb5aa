/*
 * Popup listing the player's reports. SetData receives a pending async result, and Setup waits
 * frame by frame until it is done. Setup then wraps each report in a ReportSlot and hands the list
 * to the base list popup. A failed or empty result shows the "noMessages" object instead. Each
 * slot prefab gets a view component picked by report type, wired to this popup's Close and
 * Discard. Discard asks the report facade to remove the report, and only on success destroys the
 * row and repositions the grid.
 */
using Calnorex.Commons.Injection;
using Calnorex.Commons.Locale;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Game.Facades.Reports;
using Calnorex.Game.Models.Reports;

using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Popups;

public class GameReportPopup : GenericItemsListPopup
{
	AsyncResult<IEnumerable<IReport>> reportsResult;

	public GameReportPopup()
	{
		LayerType = PopupLayerType.UI_2D;
		BlockScreen = true;
		CloseOnBackgroundClick = false;
		CloseButtonEnabled = false;
	}

	public void SetData(AsyncResult<IEnumerable<IReport>> reportsResult)
	{
		this.reportsResult = reportsResult;
	}

	public override IEnumerator Setup()
	{
		// Also keeps waiting while SetData has not been called yet; yielding null resumes on the
		// next frame.
		while (reportsResult == null || !reportsResult.IsDone)
		{
			yield return null;
		}

		if (reportsResult.Success)
		{
			List<IGenericSlot> logSlotList = new List<IGenericSlot>();
			foreach (var report in reportsResult.Data)
			{
				logSlotList.Add(new ReportSlot(report));
			}
			
			if (logSlotList.Count > 0)
			{
				SetPopup(logSlotList);
				
				// Init runs only when there is at least one slot, and only after SetPopup has the
				// list.
				Init();
			}
			else
			{
				ShowNoReportMessage();
			}
		}
		else
		{
			ShowNoReportMessage();
		}
	}

	#region private methods

	private void ShowNoReportMessage()
	{
		UnityUtils.GetGameObjectByName(this.gameObject, "noMessages").SetActive(true);
	}

	protected override UnityEngine.GameObject CreateSlotGameObject(IGenericSlot slot, UnityEngine.Transform parent, UnityEngine.Vector3 pos)
	{
		UnityEngine.GameObject go = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<UnityEngine.GameObject>(slot.AssetPath));
		// Unity appends "(Clone)" to instantiated names; stripping it leaves the object named like
		// its prefab.
		go.name = go.name.Replace("(Clone)", string.Empty);
		
		// The view is added and given its data before the object is parented, scaled and
		// positioned.
		CreateSlotView(go, (ReportSlot)slot);
		
		go.transform.parent = parent;
		go.transform.localScale = UnityEngine.Vector3.one;
		go.transform.localPosition = pos;

		return go;
	}

	private void CreateSlotView(UnityEngine.GameObject GO, ReportSlot slotData)
	{
		AbstractReportSlotView view;

		// DefenseReport gets the multiplayer view, TournamentReport the tournament view, and any
		// other report type falls back to the lost-tower view.
		if(slotData.Data is DefenseReport)
        {
            view = GO.AddComponent<MultiplayerReportSlotView>();
        }
		else if (slotData.Data is TournamentReport)
        {
			view = GO.AddComponent<TournamentReportSlotView>();
        }
		else
		{
			view = GO.AddComponent<LostTowerReportSlotView>();
		}
		
		view.Close = Close;
		view.Discard = this.Discard;
		view.SetData(slotData);
	}

	private void Discard(AbstractReportSlotView itemView)
	{
		ReportFacade reportFacade = Context.Instance.GetObject<ReportFacade>("reportFacade");
        // The result is checked right away; on failure the row stays in the list.
        var result = reportFacade.Discard(itemView.Slot.Data);
		if (result.Success)
		{
			UnityEngine.Object.Destroy(itemView.gameObject);
			// Asks the grid to lay out again so the remaining rows close the gap.
			slotsHolder.repositionNow = true;
		}
	}
	
	#endregion
}
