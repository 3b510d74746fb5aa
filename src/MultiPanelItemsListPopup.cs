/*
 * Tabbed popup whose panels hold slot lists that are built lazily. SetPanelSlots stores slot data
 * per panel id. Switching tabs reattaches that panel, resets its scroll view and starts InitSlots,
 * which creates one itemGO per slot only the first time the panel is shown. InitAllPanels wires
 * the TabN toggles and parks each PanelTabN under the inactive NotVisible holder created in Init.
 * The names PanelTabN, PanelTabN/holder and TabN link the prefab to this code.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Unity;
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Popups;

public class MultiPanelItemsListPopup : GamePopup
{
	
	public MultiPanelItemsListPopup()
	{
		this.BlockScreen = true;
		this.LayerType = PopupLayerType.UI_2D;
		this.CloseOnBackgroundClick = false;
		this.CloseButtonEnabled = false;
		// -1 means no panel is active, so selecting tab 0 first still counts as a change.
		this.activePanelId = -1;
		this.PanelsCreated = new List<int>();
	}
	
	public int ActivePanelId
	{
		get
		{
			return this.activePanelId;
		}
		set
		{
			this.OnActivePanelChanged(value);
		}
	}
	
	public void SetPanelSlots(int panelId, List<IGenericSlot> slots)
	{
		// Replaces any list already stored for that id, but a panel whose slots were already
		// created is not rebuilt, because InitSlots checks PanelsCreated.
		this.panelSlots[panelId] = slots;
	}
	
	protected override void Init()
	{
		base.Init();
		this.NotVisibleGameObject = new GameObject("NotVisible");
		UnityUtils.AttachToParent(this.NotVisibleGameObject.transform, base.gameObject.transform);
		this.NotVisibleGameObject.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The loop continues while PanelTabN/holder exists, so the index after the last grid is still
	/// processed once. For example, grids in PanelTab0 and PanelTab1 lead to indices 0, 1 and 2
	/// being visited.
	/// </summary>
	protected IEnumerator InitAllPanels()
	{
		int currentPanelId = 0;
		UIGrid slotsHolder = null;
		do
		{
			slotsHolder = this.GetSlotsHolder(currentPanelId);
			UIToggle toggle = this.GetToggle(currentPanelId);
			if (toggle != null)
			{
				EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(this.OnTabChanged));
			}
			UIPanel panel = this.GetPanelHolder(currentPanelId);
			if (panel != null)
			{
				panel.Refresh();
				// Waits one frame after Refresh before the panel is moved into the hidden holder.
				yield return null;
				UnityUtils.AttachToParent(panel.transform, this.NotVisibleGameObject.transform);
			}
			currentPanelId++;
		}
		while (slotsHolder != null);
		yield break;
	}
	
	protected virtual UIGrid GetSlotsHolder(int panelId)
	{
		return UnityUtils.GetComponentByName<UIGrid>(base.gameObject, "PanelTab" + panelId + "/holder");
	}
	
	protected virtual UIPanel GetPanelHolder(int panelId)
	{
		UIPanel componentByName = UnityUtils.GetComponentByName<UIPanel>(base.gameObject, "PanelTab" + panelId);
		if (componentByName == null)
		{
			return UnityUtils.GetComponentByName<UIPanel>(this.NotVisibleGameObject, "PanelTab" + panelId);
		}
		return componentByName;
	}
	
	protected virtual UIToggle GetToggle(int id)
	{
		return UnityUtils.GetComponentByName<UIToggle>(base.gameObject, "Tab" + id);
	}
	
	protected IEnumerator InitSlots(int panelId, UIGrid slotsHolder)
	{
		List<IGenericSlot> slots = null;
		// Runs even when no slots are registered for this panel, and the panel must carry a
		// UIScrollView.
		UIScrollView scroll = this.GetPanelHolder(panelId).GetComponent<UIScrollView>();
		scroll.currentMomentum = new Vector3(0f, -2f, 0f);
		if (this.panelSlots.TryGetValue(panelId, out slots))
		{
			// The id is recorded before any slot is created, so a second activation during
			// creation cannot create duplicates. Slots are then added one per frame, with the grid
			// repositioned after each.
			if (!this.PanelsCreated.Contains(panelId))
			{
				this.PanelsCreated.Add(panelId);
				foreach (IGenericSlot slot in slots)
				{
					this.CreateSlotGameObject(slot, slotsHolder.transform);
					slotsHolder.Reposition();
					yield return null;
				}
			}
			else
			{
				yield return null;
			}
		}
		yield break;
	}
	
	private GameObject CreateSlotGameObject(IGenericSlot slot, Transform parent)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.itemGO) as GameObject;
		// Removing Unity's "(Clone)" suffix keeps the instance under the prefab's name.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		// itemGO must carry an ISlotView component to receive the slot data.
		ISlotView component = gameObject.GetComponent<ISlotView>();
		component.SetData(slot);
		gameObject.transform.parent = parent;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		return gameObject;
	}
	
	private void OnActivePanelChanged(int newPanel)
	{
		if (newPanel == this.activePanelId)
		{
			return;
		}
		// The previous panel is parked before the new one is attached.
		UIPanel panelHolder = this.GetPanelHolder(this.activePanelId);
		if (panelHolder != null)
		{
			UnityUtils.AttachToParent(panelHolder.transform, this.NotVisibleGameObject.transform);
		}
		this.activePanelId = newPanel;
		panelHolder = this.GetPanelHolder(this.activePanelId);
		if (panelHolder != null)
		{
			// The active panel is attached to the popup root itself, not to a separate container.
			UnityUtils.AttachToParent(panelHolder.transform, base.gameObject.transform);
			UIGrid slotsHolder = this.GetSlotsHolder(this.activePanelId);
			if (slotsHolder != null)
			{
				slotsHolder.Reposition();
			}
			UIScrollView component = panelHolder.GetComponent<UIScrollView>();
			// Assumes the panel has a UIScrollView; ResetPosition returns the list to its start on
			// every tab switch.
			component.ResetPosition();
			if (slotsHolder != null)
			{
				base.StartCoroutine(this.InitSlots(this.activePanelId, slotsHolder));
			}
		}
	}
	
	public void DisableTab(int tab)
	{
		UIPanel panelHolder = this.GetPanelHolder(tab);
		if (panelHolder != null)
		{
			UnityUtils.AttachToParent(panelHolder.transform, this.NotVisibleGameObject.transform);
		}
		UIToggle toggle = this.GetToggle(tab);
		if (toggle != null)
		{
			toggle.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reacts only to a toggle turning on and reads the index from its name, so "Tab2" selects
	/// panel 2.
	/// </summary>
	public void OnTabChanged()
	{
		if (UIToggle.current.value)
		{
			int newPanel = int.Parse(UIToggle.current.name.Substring("Tab".Length));
			this.ActivePanelId = newPanel;
		}
	}

	public GameObject itemGO;
	
	private GameObject NotVisibleGameObject;
	
	private List<int> PanelsCreated;
	
	protected int activePanelId;
	
	/// <summary>
	/// Slot data per panel id, filled by SetPanelSlots and read by InitSlots.
	/// </summary>
	protected Dictionary<int, List<IGenericSlot>> panelSlots = new Dictionary<int, List<IGenericSlot>>();
}
