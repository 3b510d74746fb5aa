/*
 * Runs a test scene for unit animations: OnGUI draws buttons for each unit name, levels 1 to 3,
 * Blue and Red teams, each animation name and a hit state, plus a card toggle and a rotation
 * slider. Picking a unit builds its actor view from paths derived from name, level and team, swaps
 * in the animator controller from a separate animator prefab, places the view under the items root
 * and rebuilds the card's data. The current name, level and team are kept so the level and team
 * buttons rebuild the same unit with one change, and Update turns the view by slider changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Items.Factories;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Units.Definitions;

public class UnitsAnimationTestController : MonoBehaviour
{
	public UnitsAnimationDojoCardView card;
	public List<string> unitsNames;
	public List<string> animationsNames;
	
	private string currentUnitName;
	private int currentUnitLevel;
	private string currentUnitTeam;
	/// <summary>
	/// rotation is the angle already applied to the view and currentRotation the slider's value;
	/// Update turns the view by their difference.
	/// </summary>
	private float rotation;
	private float currentRotation;
	private ActorViewController currentViewController;

	private void Start()
	{
		// InitContext runs first so the Test scope is loaded before the card is flipped to its
		// front face.
		InitContext();
		card.FlipToFace(card.FrontFace, false, true);
	}
	
	private void InitContext()
	{
		Reference[] references = new Reference[]
		{
			new Reference("itemViewFactory", new ItemViewFactory()),
			new Reference("actorsUpdater", gameObject.AddComponent<ActorsUpdater>())
		};
		
		// Registers an item view factory and the actors' updater (which the card view joins) under the
		// "Test" scope so views can be built without the game's normal context.
		Context.Instance.LoadScope("Test", references);
	}

	private void Update()
	{
		UpdateUnitRotation();
	}
	
	private void UpdateUnitRotation()
	{
		// Only the change since the last frame is applied: moving the slider from 90 to 120
		// rotates the view 30 degrees about Y once, and rotation then catches up so later frames
		// add nothing.
		if (currentViewController != null && (currentRotation - rotation) != 0.0f)
		{
			currentViewController.transform.Rotate(new Vector3(0.0f, (currentRotation - rotation), 0.0f));
		}
		
		rotation = currentRotation;
	}

	private void CreateUnitView(string unitName)
	{
		// A unit picked from the list starts at level 1 on the Blue team.
		CreateUnitView(unitName, 1, "Blue");
	}
	
	private void CreateUnitView(string unitName, int level, string team)
	{
		// The previous view is destroyed first, so only one unit is shown at a time.
		if (currentViewController != null)
		{
			RemoveView(currentViewController);
		}
		
		currentUnitName = unitName;
		currentUnitLevel = level;
		currentUnitTeam = team;
		
		string prefabPath = string.Empty;
		string animatorPath = string.Empty;

		// Dragon names act as format strings: "{0}" is filled with the level tag, so "Dragon{0}"
		// at level 2 loads "DragonLvl2", and dropped for the animator, "DragonAnim"; dragons have
		// no team variant.
		if (unitName.Contains("Dragon"))
		{
			prefabPath = "GamePrefabs/Characters/Dragons/" + string.Format(unitName, "Lvl" + level);
			animatorPath = "GamePrefabs/Characters/Dragons/" + string.Format(unitName, string.Empty) + "Anim";
		}
		else
		{
			// Other units use a folder per unit: "Archer" at level 2 for Red loads
			// "GamePrefabs/Characters/Archer/ArcherLvl2-Red", with the animator "ArcherCombat" in
			// the same folder.
			prefabPath = "GamePrefabs/Characters/" + unitName + "/" + unitName + "Lvl" + level + "-" + team;
			animatorPath = "GamePrefabs/Characters/" + unitName + "/" + unitName + "Combat";
		}
		
		currentViewController = GetActorView(prefabPath, animatorPath);
		
		currentViewController.transform.parent = ItemsRootController.Instance.transform;
		currentViewController.transform.localPosition = Vector3.zero;
		rotation = currentViewController.transform.localRotation.y;
		
		CreateCardView(unitName, level, team);
	}
	
	private void ChangeUnitview(int level)
	{
		// Rebuilds the current unit with only the level changed; name and team are kept.
		CreateUnitView(currentUnitName, level, currentUnitTeam);
	}
	
	private void ChangeUnitview(string team)
	{
		CreateUnitView(currentUnitName, currentUnitLevel, team);
	}
	
	private ActorViewController GetActorView(string prefabPath, string animatorPath)
	{
		GameObject prefab = UnityUtils.LoadPrefab(prefabPath);
		// The animator swap happens only if the prefab has an Animator and the animator prefab
		// loads; a load that throws is logged, and when no animator prefab comes back the original
		// animator stays.
		Animator currentAnimator = prefab.GetComponentInChildren<Animator>();
		
		if(currentAnimator != null)
		{
			GameObject animator = null;
						
			try
			{
				animator = AssetsManager.LoadPrefab<GameObject>(animatorPath);
			}
			catch(Exception exception)
			{
				Debug.LogError ("UnitsAnimationTestController::GetActorView ERROR LOADING ANIMATOR animatorPath: " + animatorPath + " exception.Message: " + exception.Message);
			}
			
			if(animator != null)
			{
				GameObject animatorTarget = currentAnimator.gameObject;
				
				// DestroyImmediate removes the old Animator at once rather than at frame end, so
				// the replacement is added to an object without one; root motion is off so
				// animations do not move the unit from its placed position.
				GameObject.DestroyImmediate(currentAnimator);		
				Animator animatorComp = animatorTarget.AddComponent<Animator>();			
				Animator newAnimatorPrefab = animator.GetComponent<Animator>();			
				animatorComp.runtimeAnimatorController 	= newAnimatorPrefab.runtimeAnimatorController;
				animatorComp.applyRootMotion 			= false;
			}
		}
		
		ActorViewController viewController = prefab.GetComponent<ActorViewController>();
		
		// Looked up again so it finds the replacement when one was made; the loaded prefab must
		// have an Animator in its children for the AnimationEventController to be added.
		Animator animatorComponent = prefab.GetComponentInChildren<Animator>();
		animatorComponent.gameObject.AddComponent<AnimationEventController>(); 
		
		return viewController;
	}
	
	private void RemoveView(ActorViewController viewController)
	{
		Destroy(viewController.gameObject);
	}

	private void PlayAnim(string animName)
	{
		currentViewController.PlayAnimation(animName);
	}
	
	private void PlayAnimState(string animName, int layer)
	{
		currentViewController.PlayAnimationState(animName, layer);
	}
	
	private void OnGUI()
	{
		int count = 0;
		
		foreach (string unitName in unitsNames)
		{
			count++;
			// Buttons stack up from the bottom 25 pixels apart, so the first name sits at
			// Screen.height - 25 and the third at Screen.height - 75; formatting with an empty
			// string drops a dragon's "{0}", so "Dragon{0}" is labelled "Dragon".
			if (GUI.Button(new Rect(10, Screen.height - 25*count, 100, 25), string.Format(unitName, string.Empty)))
			{
				CreateUnitView(unitName);
			}
		}
		
		if (GUI.Button(new Rect(110, Screen.height - 25, 50, 25), "Level3"))
		{
			ChangeUnitview(3);
		}
		
		if (GUI.Button(new Rect(110, Screen.height - 50, 50, 25), "Level2"))
		{
			ChangeUnitview(2);
		}
		
		if (GUI.Button(new Rect(110, Screen.height - 75, 50, 25), "Level1"))
		{
			this.ChangeUnitview(1);
		}
		
		if (GUI.Button(new Rect(110, Screen.height - 100, 50, 25), "Blue"))
		{
			this.ChangeUnitview("Blue");
		}
		
		if (GUI.Button(new Rect(110, Screen.height - 125, 50, 25), "Red"))
		{
			this.ChangeUnitview("Red");
		}

		if (GUI.Button(new Rect(260, Screen.height - 25, 100, 25), "Toggle Card"))
		{
			ToggleCardView();
		}
		

		if (GUI.Button(new Rect(160, Screen.height - 25, 100, 25), "GettingHit"))
		{
			PlayAnimState("GettingHit", 1);
		}	
		
		// Starting at 1 puts the first animation at Screen.height - 50, leaving the bottom slot of
		// that column to GettingHit.
		count = 1;		
		foreach (string animName in animationsNames)
		{
			count++;
			if (GUI.Button(new Rect(160, Screen.height - 25 * count, 100, 25), animName))
			{
				PlayAnim(animName);
			}
		}

		currentRotation = GUI.HorizontalSlider(new Rect(25, 25, 300, 30), currentRotation, 0.0f, 360.0f);

		
	}
	
	private void ToggleCardView()
	{
		card.Visible = !card.Visible;
	}
	
	private void CreateCardView(string unitName, int level, string team)
	{
		string iconPath = string.Empty;
		string bigIconPath = string.Empty;

		if (unitName.Contains("Dragon"))
		{
			iconPath = "GamePrefabs/Characters/Dragons/";
			// Paths mirror CreateUnitView: iconPath is the unit's folder and bigIconPath the
			// level-and-team prefab name, so "Dragon{0}" at level 3 gives "DragonLvl3".
			bigIconPath = string.Format(unitName, "Lvl" + level);
		}
		else
		{
			iconPath = "GamePrefabs/Characters/" + unitName + "/";
			bigIconPath = unitName + "Lvl" + level + "-" + team;
		}
		
		card.RemovePortrait();

		// Attack Definition.
		
		List<AttackDefinition> attacks = new List<AttackDefinition>();
		
		AttackDefinition attack = new AttackDefinition(-1, "base", null, AttackType.None, TargetType.None, 1, 1, 10, 10.0f, 2.0f, 1, 1, 0, 0, 100f, null, null, null, null, null, null);
		
		attacks.Add(attack);
		
		// Unit Stats Definition.

		SortedList<int, CombatStatsDefinition> unitStatsDefinitions = new SortedList<int, CombatStatsDefinition>();
		
		CombatStatsDefinition unitStatsDefinition = new CombatStatsDefinition(1, 1, 0, 0, 0, 0f, 0, ResistancesDefinition.Empty(), null, attacks, null, null, null, null, null);
		
		// The same stats are registered under levels 1, 2 and 3, matching the three level buttons.
		unitStatsDefinitions.Add(1, unitStatsDefinition);
		unitStatsDefinitions.Add(2, unitStatsDefinition);
		unitStatsDefinitions.Add(3, unitStatsDefinition);
		
		// Unit Definition.
		
		UnitDefinition unitDefinition = new UnitDefinition(1, true, true, new ModifierType("ninja"), null, AttackType.Melee, 50, false, new HashSet<string> { "testWorld" }, unitStatsDefinitions, null, null);

		// View Type Definition.

		ViewTypeDefinition viewTypeDefinition = new ViewTypeDefinition("ninja", iconPath, null);
		
		// View Definition.

		ViewDefinition viewDefinition = new ViewDefinition(1, unitName, viewTypeDefinition, 1, bigIconPath, string.Empty, string.Empty, "CombatUnitController", false, 1, new HashSet<string>(), null);
	}
}
