/*
 * Slides mission panels in and out from two screen anchors, switching sides with each panel shown.
 * Show closes any open panel, reparents the new one under the next anchor and tweens that anchor
 * back to its captured resting position; Hide tweens open anchors off screen. Coroutines wait
 * while each anchor's TweenPosition is enabled, the leftIsHide and rightIsHide flags change only
 * after a tween ends, and isShowingPanel and isHidingPanel drop overlapping requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;

public class TerritoryPanelManager : Actor 
{
	private CameraInput cameraInput;
	
	public Transform leftAnchor;
	public Transform rightAnchor;
	
	private Vector3 showLeftPosition;
	private Vector3 showRightPosition;
	
	/// <summary>
	/// Hidden anchors are tweened to 1000 units left or right; tweens take 0.3 seconds.
	/// </summary>
	private float TWEEN_DURATION = 0.3f ;
	private float TWEEN_DISTANCE = 1000f ;
	
	private bool isHidingPanel;
	
	private bool isShowingPanel;
	
	/// <summary>
	/// Side for the next Show; false at first, so the first panel goes right and later ones
	/// alternate.
	/// </summary>
	private bool showLeft;
	
	private bool leftIsHide = true;
	private bool rightIsHide = true;
	
	public override bool RequiresContext
	{
		get
		{
			return false;
		}
	}
	
	public LayerManager LayerManager
	{
		get
		{ 
			var worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			return worldSwitcher.CurrentLayerManager;
		}
	}
	
	protected override void Init()
	{
		base.Init();
		
		cameraInput = Context.Instance.GetObject<CameraInput>("cameraInput");
	
		StartCoroutine(SetInitialPosition());
	}

	
	/// <summary>
	/// Waits one frame, captures the anchors' resting positions, then snaps both off screen with
	/// zero-duration tweens.
	/// </summary>
	private IEnumerator SetInitialPosition()
	{	
		yield return null;
		showLeftPosition = leftAnchor.transform.localPosition;
		showRightPosition = rightAnchor.transform.localPosition;
		
		HideLeft(0);
		HideRight(0);
	}
	
	
	private void HideLeft(float duration)
	{
		TweenPosition.Begin(leftAnchor.gameObject, duration, Vector3.left * TWEEN_DISTANCE);
		
		// With zero duration the flag is set at once; otherwise SetPanelState sets it after the
		// tween finishes.
		if (duration <= 0f)
		{
			leftIsHide = true;
		}
		else
		{
			StartCoroutine(SetPanelState(leftAnchor, true, true));
		}
	}
	
	
	private void ShowLeft(float duration)
	{
		TweenPosition.Begin(leftAnchor.gameObject, duration, showLeftPosition);
		
		if (duration <= 0f)
		{
			leftIsHide = false;
		}
		else
		{
			StartCoroutine(SetPanelState(leftAnchor, true, false));
		}
	}
	
	
	private void HideRight(float duration)
	{
		TweenPosition.Begin(rightAnchor.gameObject, duration, Vector3.right * TWEEN_DISTANCE);
		
		if (duration <= 0f)
		{
			rightIsHide = true;
		}
		else
		{
			StartCoroutine(SetPanelState(rightAnchor, false, true));
		}
	}
	
	
	private void ShowRight(float duration)
	{		
		TweenPosition.Begin(rightAnchor.gameObject, duration, showRightPosition);
		
		if (duration <= 0f)
		{
			rightIsHide = false;
		}
		else
		{
			StartCoroutine(SetPanelState(rightAnchor, false, false));
		}
	}

	
	/// <summary>
	/// Loads the prefab from Popups/, instantiates it and parks it under the current layer's
	/// disabled panel until Show moves it to an anchor.
	/// </summary>
	public T Create<T>(string popupName) where T: MissionPanel
	{
		Object asset = AssetsManager.Load2("Popups/"+popupName); 
		GameObject panel = (GameObject)Object.Instantiate(asset);
		MissionPanel missionPanel = panel.GetComponent<MissionPanel>();
		
		UnityUtils.AttachToParent(missionPanel.transform, LayerManager.DisabledPanel.transform);
		
		return (T)(object)missionPanel;
	}
	
	
	public void Show(MissionPanel panel)
	{
		if (!isShowingPanel)
		{
			StartCoroutine(ShowPanelCoroutine(panel));
		}
	}
	
	
	public void Hide()
	{
		if (leftIsHide && rightIsHide) 
			return;
		

		if (!isHidingPanel)
		{
			StartCoroutine(HidePanelCoroutine());
		}
	}
	
	
	private IEnumerator HidePanelCoroutine()
	{
		isHidingPanel = true;
		yield return StartCoroutine(ClosePanel());
		isHidingPanel = false;
	}
	
	
	/// <summary>
	/// Reparents the panel and pins all four widget edges to the anchor's centre: relative 0.5,
	/// absolute 0.
	/// </summary>
	private void AdjustPanelAnchors(Transform anchor, MissionPanel panel)
	{
		UnityUtils.AttachToParent(panel.transform, anchor);

		UIWidget widget = panel.GetComponent<UIWidget>();
		
		widget.leftAnchor.target = anchor;
		widget.leftAnchor.relative = 0.5f;
		widget.leftAnchor.absolute = 0;
		widget.rightAnchor.target = anchor;
		widget.rightAnchor.relative = 0.5f;
		widget.rightAnchor.absolute = 0;
		widget.topAnchor.target = anchor;
		widget.topAnchor.relative = 0.5f;
		widget.topAnchor.absolute = 0;
		widget.bottomAnchor.target = anchor;
		widget.bottomAnchor.relative = 0.5f;
		widget.bottomAnchor.absolute = 0;
		
		widget.ResetAndUpdateAnchors();		
	}	
	
	
	private IEnumerator ShowPanelCoroutine(MissionPanel panel)
	{
		isShowingPanel = true;
		
		yield return StartCoroutine(ClosePanel());
		
		if (showLeft)
		{			
			AdjustPanelAnchors(leftAnchor, panel);
			ShowLeft(TWEEN_DURATION);
		}
		else
		{
			AdjustPanelAnchors(rightAnchor, panel);
			ShowRight(TWEEN_DURATION);
		}
		
		while(IsPanelMoving(leftAnchor) || IsPanelMoving(rightAnchor))
		{			
			yield return null;
		}
		
		// showLeft flips only after the show tween ends, so the next Show uses the other anchor.
		showLeft = !showLeft;	
		isShowingPanel = false;
	}
	
	private IEnumerator ClosePanel()
	{
		while (IsPanelMoving(leftAnchor) || IsPanelMoving(rightAnchor))
		{			
			yield return null;
		}
		
		if (!leftIsHide) 
			HideLeft(TWEEN_DURATION);
		
		if (!rightIsHide) 
			HideRight(TWEEN_DURATION);
		
		// Yields one frame after starting the hide tweens, then waits for both to stop before
		// destroying the anchors' children.
		yield return null;
		
		while (IsPanelMoving(leftAnchor) || IsPanelMoving(rightAnchor))
		{			
			yield return null;
		}
		
		CleanPanel(leftAnchor);
		CleanPanel(rightAnchor);
	}
	
	private void CleanPanel(Transform panel)
	{
		// Destroys every child of the anchor, so a closed panel is gone and must be made again
		// with Create.
		foreach(Transform child in panel)
		{
			Destroy(child.gameObject);
		}
	}
	
	private bool IsPanelMoving(Transform panel)
	{
		return panel.GetComponent<TweenPosition>().enabled;
	}
	
	/// <summary>
	/// Sets the left or right hidden flag to value once that anchor's tween stops.
	/// </summary>
	private IEnumerator SetPanelState(Transform panel, bool left, bool value)
	{
		while (IsPanelMoving(panel))
		{			
			yield return null;
		}
		
		if(left)
			leftIsHide = value;
		else
			rightIsHide = value;
	}
	
	protected override void Updating()
	{
		base.Updating();
	}
}
