/*
 * Popup that hands tab handling to a MultiPanel component added during Setup, giving it the
 * Container child and LoadingGO. ActivePanelId and InitAllPanels forward to that component, so
 * they need Setup to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class MultipanelPopup : GamePopup
{
	protected virtual GameObject Container
	{
		get
		{
			// Looked up by name on every access; subclasses may override it.
			return UnityUtils.GetGameObjectByName(base.gameObject, "Container");
		}
	}
	
	public int ActivePanelId
	{
		get
		{
			return this.MultiPanel.ActivePanelId;
		}
		set
		{
			this.MultiPanel.ActivePanelId = value;
		}
	}
	
	protected override void Init()
	{
		base.Init();
	}
	
	public override IEnumerator Setup()
	{
		this.MultiPanel = base.gameObject.AddComponent<MultiPanel>();
		this.MultiPanel.Container = this.Container;
		this.MultiPanel.LoadingGO = this.LoadingGO;
		yield return base.StartCoroutine(this.MultiPanel.Setup());
		yield break;
	}
	
	protected IEnumerator InitAllPanels()
	{
		yield return base.StartCoroutine(this.MultiPanel.InitAllPanels());
		yield break;
	}
	
	protected MultiPanel MultiPanel;
	
	public GameObject LoadingGO;
}
