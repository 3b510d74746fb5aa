/*
 * Tab controller that keeps one panel visible at a time. Setup creates an inactive NotVisible
 * holder under Container, and InitAllPanels wires each TabN toggle and runs the Setup of each
 * PanelTabN. Changing ActivePanelId parks the old panel in the holder and reattaches the new one a
 * frame later. Panels are looked up by name, first in Container and then in the hidden holder.
 * Setup must run first, because every other path uses NotVisibleGameObject.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class MultiPanel : PopupPanel
{
	public GameObject Container { get; set; }
	
	public GameObject LoadingGO { get; set; }
	
	public int ActivePanelId
	{
		get
		{
			return this.activePanelId;
		}
		set
		{
			// The setter goes through OnActivePanelChanged, so assigning the current id does
			// nothing and a new id swaps panels asynchronously.
			this.OnActivePanelChanged(value);
		}
	}
	
	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}
	
	public sealed override IEnumerator Setup()
	{
		if (this.Container == null)
		{
			Debug.LogError("Contianer not initialized");
		}
		// Parenting a panel under this inactive object hides it while GetPanelHolder can still
		// find it by name.
		this.NotVisibleGameObject = new GameObject("NotVisible");
		UnityUtils.AttachToParent(this.NotVisibleGameObject.transform, this.Container.transform);
		this.NotVisibleGameObject.gameObject.SetActive(false);
		yield return null;
	}
	
	private void OnActivePanelChanged(int newPanel)
	{
		if (newPanel == this.activePanelId)
		{
			return;
		}
		// activePanelId starts at -1, so the first change normally finds no old panel and only
		// activates the new one.
		UIPanel panelHolder = this.GetPanelHolder(this.activePanelId);
		if (panelHolder != null)
		{
			UnityUtils.AttachToParent(panelHolder.transform, this.NotVisibleGameObject.transform);
			this.GetPopupPanel(this.activePanelId).OnDisable();
		}
		this.activePanelId = newPanel;
		// activePanelId changes immediately, but the new panel is attached only after one frame,
		// during which LoadingGO is shown.
		base.StartCoroutine(this.ActivateNewPanel(this.activePanelId));
	}
	
	public IEnumerator ActivateNewPanel(int activePanelId)
	{
		this.LoadingGO.SetActive(true);
		yield return null;
		UIPanel panel = this.GetPanelHolder(activePanelId);
		if (panel != null)
		{
			UnityUtils.AttachToParent(panel.transform, this.Container.transform);
			this.GetPopupPanel(activePanelId).OnActive();
		}
		this.LoadingGO.SetActive(false);
		yield break;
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
	/// Walks indices 0, 1, 2 and so on, and stops after the first index with no TabN toggle; the
	/// PanelTab at that index is still set up if it exists. Each panel's Setup finishes before the
	/// next index starts, and every panel except the active one is parked in the hidden holder.
	/// </summary>
	public IEnumerator InitAllPanels()
	{
		int i = 0;
		for (;;)
		{
			UIToggle toggle = this.GetToggle(i);
			if (toggle != null)
			{
				EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(this.OnTabChanged));
			}
			UIPanel panel = this.GetPanelHolder(i);
			if (panel != null)
			{
				PopupPanel popupPanel = this.GetPopupPanel(i);
				yield return base.StartCoroutine(popupPanel.Setup());
				this.SetupChild(popupPanel);
				if (this.activePanelId != i)
				{
					UnityUtils.AttachToParent(panel.transform, this.NotVisibleGameObject.transform);
				}
			}
			if (toggle == null)
			{
				break;
			}
			i++;
		}
		yield break;
	}
	
	/// <summary>
	/// Hook for subclasses, called after each child panel's Setup; it does nothing here.
	/// </summary>
	protected virtual void SetupChild(PopupPanel panel)
	{
	}
	
	public void OnTabChanged()
	{
		if (UIToggle.current.value)
		{
			// Reacts only to a toggle turning on. The index comes from the toggle name, so "Tab3"
			// selects 3, and any suffix that is not a number makes int.Parse throw.
			int newPanel = int.Parse(UIToggle.current.name.Substring("Tab".Length));
			this.ActivePanelId = newPanel;
		}
	}
	
	public void SelectTab(int newPanelIndex)
	{
		// Switches on every UIToggle on the TabN object. A TabN object must exist for this id.
		UIToggle[] toggles = this.GetToggles(newPanelIndex);
		if (toggles.Length > 0)
		{
			foreach (UIToggle uitoggle in toggles)
			{
				uitoggle.value = true;
			}
			this.ActivePanelId = newPanelIndex;
		}
	}
	
	protected virtual UIPanel GetPanelHolder(int panelId)
	{
		// The visible Container is searched first, then the hidden holder where inactive panels
		// are parked.
		UIPanel componentByName = UnityUtils.GetComponentByName<UIPanel>(this.Container, "PanelTab" + panelId);
		if (componentByName == null)
		{
			return UnityUtils.GetComponentByName<UIPanel>(this.NotVisibleGameObject, "PanelTab" + panelId);
		}
		return componentByName;
	}
	
	protected virtual PopupPanel GetPopupPanel(int panelId)
	{
		UIPanel panelHolder = this.GetPanelHolder(panelId);
		PopupPanel componentInChildren = UnityUtils.GetComponentInChildren<PopupPanel>(panelHolder.gameObject);
		return componentInChildren;
	}
	
	protected virtual UIToggle GetToggle(int id)
	{
		return UnityUtils.GetComponentByName<UIToggle>(this.Container, "Tab" + id);
	}
	
	protected virtual UIToggle[] GetToggles(int id)
	{
		GameObject gameObjectByName = UnityUtils.GetGameObjectByName(this.Container, "Tab" + id);
		return gameObjectByName.GetComponents<UIToggle>();
	}
	
	private GameObject NotVisibleGameObject;
	
	private int activePanelId = -1;
}
