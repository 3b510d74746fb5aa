using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Injection = Calnorex.Commons.Injection;

/// <summary>
/// Balloon drawn over a ship in sea combat: its health as a bar that turns from green to yellow to
/// red, and as a number.
/// </summary>
public class ShipHealthBalloon : AnchoredWidget
{
	public GameObject Container;
	public UIInteractionFilter InteractionFilter;
	public UISprite GreenBar;
	public UISprite YellowBar;
	public UISprite RedBar;
	public LocaleFiller Localization;

	[HideInInspector] public int MaxHealth;
	private int health;
	private bool visible;

	/// <summary>
	/// Balloon goes under the tooltips panel and follows the anchor at the offset.
	/// </summary>
	public static ShipHealthBalloon Create(Transform anchor, Vector3 offset, int maxHP, bool visible)
	{
		GameObject balloonGo = UnityUtils.LoadPrefab("GamePrefabs/UI/SeaCombat/ShipHealthBalloon");

		LayerManager mgr = CameraControllerProxy.Instance.GetLayerManager();
		UnityUtils.AttachToParent(balloonGo.transform, mgr.tooltipsPanel.transform);

		ShipHealthBalloon ret = balloonGo.GetComponent<ShipHealthBalloon>();
		ret.MaxHealth = maxHP;
		ret.health = maxHP;
		ret.visible = visible;
		ret.Anchor = anchor;
		ret.LocalPosition = offset;
		return ret;
	}

	public int Health
	{
		get { return health; }
		set
		{
			health = value;
			if (initialized) UpdateHealth();
		}
	}

	public bool Visible
	{
		get { return visible; }
		set
		{
			visible = value;
			Container.SetActive(visible);
		}
	}

	protected override void Init()
	{
		base.Init();
		Visible = visible;
		UpdateHealth();
	}

	/// <summary>
	/// The id names the ship's side, so a tutorial can single its balloon out.
	/// </summary>
	public void AddInteractionFilter(string side, string id)
	{
		InteractionFilter.interactionId = InteractionFilter.InteractionIdOrig + "-side" + side + id;
		TutorialUIInteractionController tutorialUIInteractionController = Injection.Context.Instance.GetObject
			<TutorialUIInteractionController>("tutorialUIInteractionController");
		tutorialUIInteractionController.AddFilter(InteractionFilter.interactionId, InteractionFilter);
	}

	private void UpdateHealth()
	{
		float pct = MaxHealth > 0 ? (float)health / (float)MaxHealth : 0f;

		GreenBar.fillAmount = RedBar.fillAmount = YellowBar.fillAmount = pct;

		GreenBar.gameObject.SetActive(pct >= 0.6f);
		YellowBar.gameObject.SetActive(pct >= 0.3f && pct < 0.6f);
		RedBar.gameObject.SetActive(pct < 0.3f);

		var tokens = new Dictionary<string, object>();
		tokens.Add("health", health.ToString());
		Localization.Refresh(tokens);
	}
}
