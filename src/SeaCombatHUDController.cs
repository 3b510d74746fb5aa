/*
 * Runs the sea combat HUD. StartCombat hides the fire and auto-combat buttons, and StartFight
 * shows them with cooldowns taken from the SeaCombatManager. Four anchor panels slide off-screen
 * and back through position tweens that are built lazily on first use. Button clicks and Z/X key
 * releases go through the same handlers, which set request flags on the manager. The Escape
 * handler is registered in Init and removed in Removing.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;

public class SeaCombatHUDController : UpdateableActor, IHUDController {

	/*** Constants ***/
	private const float TWEEN_DURATION = 0.3f;
	private const float HIDE_DISTANCE = 350.0f;
	
	/// <summary>
	/// Set from code rather than the inspector. Only AutoSwitchPressed checks it for null; every
	/// other handler assumes it is assigned.
	/// </summary>
	[HideInInspector]
	public SeaCombatManager seaCombatManager;	
	
	/*** Public fields ***/
	public CompassRoseController compass;
    public CooldownButtonController sideFireButton;
    public CooldownButtonController specialFireButton;
    public UIToggle autoCombatToggleButton;
	
	
	/// <summary>
	/// These tweens stay null until CreateTweens runs, so code that plays them directly must call
	/// CreateTweens first.
	/// </summary>
	private UITweener bottomLeftTween;
	private UITweener bottomCenterTween;
	private UITweener bottomRightTween;
	private UITweener bottomLeftFightingTween;
	
	public GameObject bottomLeftAnchor;
	public GameObject bottomCenterAnchor;
	public GameObject bottomRightAnchor;
	public GameObject bottomLeftFightingAnchor;
	
	private KeyController keyController;
	private bool tweensCreated;
	private bool fightingHidden;
	/// <summary>
	/// Blocks only the keyboard shortcuts in Updating; button clicks still reach the fire handlers
	/// while paused.
	/// </summary>
	private bool Paused;
	/// <summary>
	/// Deploy panels start out counted as hidden, so the first ShowDeployingHUD plays them in; the
	/// fighting panel is counted as hidden once the tweens are created and start hiding it.
	/// </summary>
	private bool deployHidden = true;
	
	#region IHUDController
	/// <summary>
	/// Returns true unconditionally, so the IsVisible checks in the click handlers never block
	/// anything.
	/// </summary>
	public bool IsVisible() {
		return true;
	}
	#endregion
	
	#region Different Events
	public void EscapePressed(object sender, System.EventArgs evt) {
		seaCombatManager.BackPressed();
	}
	protected override void Init() {
		// The KeyController is kept in a field so Removing can detach this exact handler later.
		keyController = Context.Instance.GetObject<KeyController>("keyController");
		keyController.OnEscapePressed.AddHandler(EscapePressed);
		base.Init();
	}
	#endregion
	
	#region Different States of HUD
	//Comienzo del combate
	public void StartCombat() {
		specialFireButton.gameObject.SetActive(false);
		sideFireButton.gameObject.SetActive(false);
		autoCombatToggleButton.gameObject.SetActive(false);
	} 
	
	// Inicia la pelea
	public void StartFight() {
        sideFireButton.gameObject.SetActive(true);
        // The cooldown comes from the manager at each StartFight, so changes to the fire rate
        // apply at the next fight.
        sideFireButton.CooldownDuration = seaCombatManager.GetSideFireDuration();      
        autoCombatToggleButton.gameObject.SetActive(true);
		
		if(seaCombatManager.HasSpecialWeapon()) {
            specialFireButton.gameObject.SetActive(true);
            specialFireButton.CooldownDuration = seaCombatManager.GetSpecialFireDuration();
			// The gray icon's sprite name is the special fire type plus "Icon"; for example, a
			// type that prints as Mortar gives "MortarIcon".
			UnityUtils.GetComponentByName<UISprite>(specialFireButton.gameObject, "iconGray").spriteName = seaCombatManager.GetSpecialFireType()+"Icon";
        } else {
            specialFireButton.gameObject.SetActive(false);
        }
        // The wind angle is applied to the compass before it is deactivated, so the compass shows
        // the correct heading when it is later shown.
        compass.Angle(seaCombatManager.WindAngle);
		compass.gameObject.SetActive(false);	
	}
	#endregion
	
	public GameObject GetGameObject() {
		return gameObject;
	}
	
	public void Show() {
		
	}

	public void Hide() {

	}

    public void Hide(bool hideStats)
    {


    }


	#region OnClick
	public void TownPressed() {
		if(IsVisible()) {
			WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher>("worldSwitcher");
			worldSwitcher.SwitchTo("Town", null);
		}
	}
	
	public void BackPressed() {
		if(IsVisible()) {
			seaCombatManager.BackPressed();
		}
	}
	/// <summary>
	/// The value argument is ignored; the toggle's current value is read instead.
	/// </summary>
	public void AutoSwitchPressed(bool value) {
		if(IsVisible() &&  seaCombatManager!=null) {
			seaCombatManager.AutoSwitch(autoCombatToggleButton.value);
		}
	}
	public void SideFirePressed() {
        // The Ready check lets the cooldown limit how often shots are requested. The manager reads
        // the flag later.
        if (IsVisible() && sideFireButton.Ready) {
            sideFireButton.Click();
            this.seaCombatManager.SideFirePressed = true;
		}
	}

    public void SpecialFirePressed() {
        if (IsVisible() && specialFireButton.Ready) {
            specialFireButton.Click();
            this.seaCombatManager.SpecialFirePressed = true;
        }
    }
	
	public void FightPressed() {
		if(IsVisible()) {
			seaCombatManager.Fight();	
		}
	}
	
	public void SelectUnitPressed() {
		if(IsVisible()) {
			
		}
	}
	#endregion
	
	#region Animations
	/// <summary>
	/// TweenPosition.Begin starts each tween playing forward immediately, so the first call slides
	/// all four panels off-screen. Each target is the current local position plus the offset; for
	/// example, a left anchor at (0,0,0) heads to (-350,0,0). PlayForward moves a panel out and
	/// PlayReverse moves it back in.
	/// </summary>
	private void CreateTweens() {
		if(!tweensCreated) {
			bottomLeftTween = TweenPosition.Begin(bottomLeftAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.left + bottomLeftAnchor.transform.localPosition);
			bottomCenterTween = TweenPosition.Begin(bottomCenterAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.down + bottomCenterAnchor.transform.localPosition);
			bottomRightTween = TweenPosition.Begin(bottomRightAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.right + bottomRightAnchor.transform.localPosition);
			bottomLeftFightingTween = TweenPosition.Begin(bottomLeftFightingAnchor, TWEEN_DURATION, HIDE_DISTANCE * Vector3.left + bottomLeftFightingAnchor.transform.localPosition);
			// Set because creating the tweens has just started sliding the fighting panel out.
			fightingHidden = true;
		
			tweensCreated = true;
		}
	}
	
	public void ShowDeployingHUD() {
		CreateTweens();
		// The flag check stops repeated calls from replaying a reverse that has already played.
		if(deployHidden) {
			bottomLeftTween.PlayReverse();
			bottomCenterTween.PlayReverse();
			bottomRightTween.PlayReverse();
			deployHidden = !deployHidden;
		}
	}
	public void HideDeployingHUD() {
		CreateTweens();
		if(!deployHidden) {
			bottomLeftTween.PlayForward();
			bottomCenterTween.PlayForward();
			bottomRightTween.PlayForward();
			deployHidden = !deployHidden;
		}
	}
	public void ShowFightingHUD() {
		CreateTweens();

		if(fightingHidden) {
			// The flag is flipped before playing, the reverse of the deploy methods' order; the
			// effect is the same.
			fightingHidden = !fightingHidden;
			bottomLeftFightingTween.PlayReverse();
		}
	}
	public void HideFightingHUD() {
		CreateTweens();

		if(!fightingHidden) {
			fightingHidden = !fightingHidden;
			bottomLeftFightingTween.PlayForward();
		}

	}
	#endregion

    protected override void Updating() {
        base.Updating();
        if (!Paused) {
            // Fires on key release and goes through the same Ready-checked path as the button
            // click.
            if (Input.GetKeyUp(KeyCode.Z)) {
                this.SideFirePressed();
            }
            if (Input.GetKeyUp(KeyCode.X)) {
                this.SpecialFirePressed();
            }
        }
    }

    public void Pause() {
		// Setting the flag again is harmless, so Pause and Resume can be called repeatedly.
		if(!Paused) Paused = true;
	}
	
	public void Resume() {
		if(Paused) Paused = false;
	}

    public void DisableHud()
    {
        // Both DisableHud and EnableHud delegate to Show and Hide, whose bodies are empty.
        Hide();
    }

    public void EnableHud() {
        Show();
    }

    protected override void Removing() {
        base.Removing();
        // The null check covers the case where Removing runs without Init ever having set the
        // KeyController.
        if (keyController != null) {
            keyController.OnEscapePressed.RemoveHandler(EscapePressed);
        }
    }

    /// <summary>
    /// These interface members return fixed values: no currency and zero positions.
    /// </summary>
    public bool HasHudCurrency(string name) {
        return false;
    }

    public Vector3 GetStatUnitPosition(string name) {
        return Vector3.zero;
    }

    public Vector3 GetCenterPosition() {
        return Vector3.zero;
    }
}
