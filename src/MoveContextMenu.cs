/*
 * Confirm/cancel menu anchored to a transform. Create instantiates the prefab under the tooltips
 * panel and hides the town HUD. OkClick and CancelClick raise the matching callback and then show
 * the HUD again. Show and Hide move the menu between the tooltips panel and the disabled panel
 * instead of toggling its active state.
 */
using System;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using UnityEngine;

public class MoveContextMenu : AnchoredWidget
{
	public static MoveContextMenu Create(Transform anchor)
	{
		LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
		GameObject asset = AssetsManager.LoadPrefab<GameObject>("Popups/Context/MoveContextMenu");
		GameObject gameObject = UnityEngine.Object.Instantiate(asset) as GameObject;
		MoveContextMenu component = gameObject.GetComponent<MoveContextMenu>();
		WorldSwitcher objectCast = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
		// The current HUD must be a TownHUDController, because its Hide and Show are called
		// directly.
		component.hudController = (objectCast.CurrentHud as TownHUDController);
		UnityUtils.AttachToParent(component.transform, layerManager.tooltipsPanel.transform);
		component.Anchor = anchor;
		component.hudController.Hide();
		return component;
	}
	
	public void Show()
	{
		if (!this.visible)
		{
			this.visible = true;
			LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
			UnityUtils.AttachToParent(base.transform, layerManager.tooltipsPanel.transform);
		}
	}
	
	public void Hide()
	{
		if (this.visible)
		{
			this.visible = false;
			LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
			UnityUtils.AttachToParent(base.transform, layerManager.DisabledPanel.transform);
		}
	}
	
	public void OkClick()
	{
		if (this.OnOk != null)
		{
			this.OnOk();
		}
		this.hudController.Show();
	}
	
	public void CancelClick()
	{
		if (this.OnCancel != null)
		{
			this.OnCancel();
		}
		this.hudController.Show();
	}
	
	[HideInInspector]
	public Action OnOk;
	
	[HideInInspector]
	public Action OnCancel;
	
	private TownHUDController hudController;
	
	public UIButton OkButton;
	
	/// <summary>
	/// Starts true because Create already parents the menu under the tooltips panel, so Show does
	/// nothing until Hide has run.
	/// </summary>
	private bool visible = true;
}
