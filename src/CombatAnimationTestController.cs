/*
 * Runs an on-screen test bench for combat animations. GUI buttons load an attacker and a defender
 * prefab, and once both exist a coroutine loop plays the attacker's start clip. It then plays the
 * attacker's end clip together with the defender's reaction, waits Delay seconds and repeats. Each
 * unit change goes through UpdateUnitView, which replaces the old view and calls UnitUpdated to
 * stop all coroutines, place both units around CenterPos and restart the loop. The chosen attack,
 * ending, result, level, team color and speed are plain fields, read whenever the next clip
 * starts.
 */
using UnityEngine;
using Calnorex.Commons.Unity;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Models.Users;
using System.Collections;
using System.Collections.Generic;

public class CombatAnimationTestController:Actor
{
	public enum AttackAnimationType
	{
		Front,
		Side,
		Top
	}
	
	public enum AttackAnimationEndType
	{
		Interrupt,
		Past
	}
	
	public enum AttackResultType
	{
		Block,
		Dodge,
		GetHit,
		GetHitDead
	}
	
	public float Delay = 1f;
	public Vector3 CenterPos = Vector3.zero;
	
	private AttackAnimationType AttackAnimation = AttackAnimationType.Top;
	private AttackAnimationEndType AttackAnimationEnd;
	private AttackResultType AttackResult;

	private float distance = 2f;
	/// <summary>
	/// Setting Distance moves both units at once; the OnGUI slider assigns it on every GUI event,
	/// so positions are rewritten even when the value is unchanged.
	/// </summary>
	private float Distance{
		set{
			distance = value;
			UpdateDist();
		}
	}

	private float speed = 1f;
	/// <summary>
	/// Speed only stores the value; it reaches the actor the next time PlayAnimation starts a clip.
	/// </summary>
	private float Speed{
		set{
			speed = value;
		}
	}

	private ActorViewController attacker;
	private string attackerName;
	private int attackerLevel = 1;
	private Team attackerColor = Team.Red;
	private ActorViewController defender;
	private string defenderName;
	private int defenderLevel = 1;
	private Team defenderColor = Team.Blue;

	public List<string> unitsNames;

	
	public override bool RequiresContext
	{
		get {return false;}
	}

	#region Animation Test

	/// <summary>
	/// The loop starts only when both units exist, so loading one side alone plays nothing.
	/// </summary>
	private void StartCombatTest(){
		if(attacker != null && defender != null){
			StartCoroutine(WaitAndPlayAttack());
		}
	}
	
	private IEnumerator WaitAndPlayAttack(){
		yield return new WaitForSeconds(Delay);
		StartAttack();
	}

	private void StartAttack(){
		// Clip names are built from enum names; for example, Top gives TopAttackStart.
		PlayAnimation(attacker, AttackAnimation.ToString() + "AttackStart", 0, HandleAttackStartCompleted);
	}
	
	private void HandleAttackStartCompleted(){
		// With Top, Past and GetHit, the attacker plays TopAttackPast while the defender plays
		// TopGetHit; only the attacker's clip has a callback, so the attacker alone paces the
		// loop.
		PlayAnimation(attacker, AttackAnimation.ToString() + "Attack" + AttackAnimationEnd.ToString(), 0, HandleAttackEndCompleted);
		PlayAnimation(defender, AttackAnimation.ToString() + AttackResult.ToString(), 0, null);
	}
	
	private void HandleAttackEndCompleted(){
		StartCoroutine(WaitAndPlayAttack());
	}
	
	/// <summary>
	/// If the actor throws while starting the clip, onEnd runs at once so the loop goes on;
	/// otherwise onEnd waits for the clip's events.
	/// </summary>
	private void PlayAnimation(ActorViewController actor, string animName, float blendingTime, System.Action onEnd)
	{
		bool arror = false;
		try{
			actor.PlayAnimation(animName, blendingTime, speed);
		}catch(System.Exception e){
			arror = true;
			Debug.Log("PlayAnimationError Exception:" + e);
		}
		if(!arror){
			StartCoroutine(WaitForAnimationEnd(actor, onEnd));
		}else if(onEnd != null){
			onEnd();	
		}
	}

	/// <summary>
	/// Polls once per frame, first until the actor reports the start event and then until it
	/// reports the end event, and only then runs onEnd; if either never comes, the coroutine waits
	/// until StopAllCoroutines.
	/// </summary>
	private IEnumerator WaitForAnimationEnd(ActorViewController actor, System.Action onEnd){

		while( actor.GetAnimationEvent( "start" ) == false ){
			yield return null;
		}

		while( actor.GetAnimationEvent( "end" ) == false ){
			yield return null;
		}

		if(onEnd != null)
		    onEnd();	
	}
	
	/// <summary>
	/// Stops the pending delay and every animation wait, which halts the loop.
	/// </summary>
	private void StopAnimations()
	{
		StopAllCoroutines();
	}
	
	#endregion
	
	/// <summary>
	/// Stopping first keeps the old loop from running alongside the one StartCombatTest begins.
	/// </summary>
	private void UnitUpdated()
	{
		StopAnimations();
		UpdateDist();
		StartCombatTest();
	}
	
	/// <summary>
	/// Places the units on the X axis, half the distance to each side of CenterPos, and turns them
	/// toward it; with CenterPos zero and distance 2, the attacker sits at (-1,0,0) and the
	/// defender at (1,0,0).
	/// </summary>
	private void UpdateDist(){
		if( attacker != null ){
			attacker.transform.localPosition = CenterPos - new Vector3( distance / 2f, 0f, 0f);
			attacker.transform.LookAt( CenterPos );
		}
		if( defender != null ){
			defender.transform.localPosition = CenterPos + new Vector3( distance / 2f, 0f, 0f );
			defender.transform.LookAt( CenterPos );
		}
	}

	private bool animationDropdownOpened;
	private bool animationEndDropdownOpened;
	private bool resultDropdownOpened;

	/// <summary>
	/// Picking an option also closes its dropdown; the new value is used from the next clip the
	/// loop starts.
	/// </summary>
	private void SetAttackAnimation( AttackAnimationType anim ){
		AttackAnimation = anim;
		animationDropdownOpened = false;
	}
	
	private void SetAttackAnimationEnd( AttackAnimationEndType anim ){
		AttackAnimationEnd = anim;
		animationEndDropdownOpened = false;
	}
	
	private void SetAttackResult( AttackResultType result ){
		AttackResult = result;
		resultDropdownOpened = false;
	}
	
	/// <summary>
	/// The level is stored even with no view loaded, so a unit created later uses it; a loaded unit
	/// is rebuilt at once.
	/// </summary>
	private void ChangeUnitLevel( int level, UnitTeam team )
	{
		if( team == UnitTeam.Attacker )
		{
			attackerLevel = level;
			if( attacker != null )
			{
				UpdateUnitView( team );
			}
		}
		else
		{
			defenderLevel = level;
			if( defender != null )
			{
				UpdateUnitView( team );
			}
		}
	}
	
	/// <summary>
	/// Swaps the team colors and rebuilds each loaded unit, since the color is part of the prefab
	/// path for names without Dragon.
	/// </summary>
	private void SwapTeams()
	{
		Team auxTeam = attackerColor;
		attackerColor = defenderColor;
		defenderColor = auxTeam;
		if( attacker != null )
		{
			UpdateUnitView( UnitTeam.Attacker );
		}
		
		if( defender != null )
		{
			UpdateUnitView( UnitTeam.Defender );
		}
	}
	
	private void CreateUnitView( string unitName, UnitTeam team )
	{
		if( team == UnitTeam.Attacker )
		{
			attackerName = unitName;
		}
		else
		{
			defenderName = unitName;
		}
		
		UpdateUnitView( team );
	}
	
	/// <summary>
	/// Reads the chosen side's view and settings, destroys the old view, loads a new one, stores it
	/// back in that side's field and restarts the test.
	/// </summary>
	private void UpdateUnitView( UnitTeam team )
	{
		ActorViewController currentView;
		string name;
		int level;
		Team color;
		if( team == UnitTeam.Attacker )
		{
			currentView = attacker;
			name = attackerName;
			level = attackerLevel;
			color = attackerColor;
		}
		else
		{
			currentView = defender;
			name = defenderName;
			level = defenderLevel;
			color = defenderColor;
		}
		
		if( currentView != null )
		{
			RemoveView( currentView );
		}
		
		string unitPath = string.Empty;
		string animatorPath = string.Empty;
		
		// Names containing Dragon are used as format strings, with the {0} placeholder taking Lvl
		// plus the level for the prefab and an empty string for the animator. Other names build
		// folder paths; for example, name Knight, level 2 and color Red give
		// GamePrefabs/Characters/Knight/KnightLvl2-Red and the animator
		// GamePrefabs/Characters/Knight/KnightCombat.
		if(name.Contains("Dragon")){
			unitPath = "GamePrefabs/Characters/Dragons/" + string.Format( name, "Lvl" + level );
		}else{
			unitPath = "GamePrefabs/Characters/" + name + "/" + name + "Lvl" + level + "-" + color; 
		}
		
		if(name.Contains("Dragon")){
			animatorPath = "GamePrefabs/Characters/Dragons/" + string.Format( name, string.Empty ) + "Anim";
		}else{
			animatorPath = "GamePrefabs/Characters/" + name + "/" + name + "Combat";
		}	
		
		currentView = GetActorView( unitPath, animatorPath );
		
		currentView.transform.parent = ItemsRootController.Instance.transform;
		// This zero position is replaced by UpdateDist during UnitUpdated.
		currentView.transform.localPosition = Vector3.zero;
		
		if( team == UnitTeam.Attacker )
		{
			attacker = currentView;
		}
		else
		{
			defender = currentView;
		}
		
		UnitUpdated();		
	}
	
	/// <summary>
	/// Instantiates the prefab. When it has an Animator and the animator prefab loads, it swaps
	/// that Animator for a new one that uses the animator prefab's controller with root motion off.
	/// It then adds an AnimationEventController on the object of the Animator that remains.
	/// </summary>
	private ActorViewController GetActorView( string prefabPath, string animatorPath )
	{
		GameObject go = (GameObject)GameObject.Instantiate( AssetsManager.LoadPrefab<GameObject>( prefabPath) );
		Animator originalAnimator = go.GetComponentInChildren<Animator>();
		if( originalAnimator != null )
		{
			GameObject animatorPrefab = AssetsManager.LoadPrefab<GameObject>( animatorPath );
			if( animatorPrefab != null )
			{
				GameObject animatorGO = originalAnimator.gameObject;
				// Destroyed immediately rather than deferred, so GetComponentInChildren below
				// finds the new Animator and not the old one.
				Object.DestroyImmediate( originalAnimator );
				Animator animator = animatorGO.AddComponent<Animator>();
				Animator original = animatorPrefab.GetComponent<Animator>();
				
				animator.runtimeAnimatorController = original.runtimeAnimatorController;
				animator.applyRootMotion = false;
			}
		}
		
		ActorViewController viewController = go.GetComponent<ActorViewController>();
		Animator anim = go.GetComponentInChildren<Animator>();
		anim.gameObject.AddComponent<AnimationEventController>();
		return viewController;
	}
	
	
	private void RemoveView( ActorViewController viewController )
	{
		GameObject.Destroy( viewController.gameObject );
	}

	/// <summary>
	/// Unit buttons stack upward from the bottom edge, 25 pixels per name: the first sits at
	/// Screen.height - 25 and the second at Screen.height - 50. The left column loads the attacker
	/// and the right column the defender.
	/// </summary>
	private void OnGUI()
	{
		int order = 0;
		foreach( string name in unitsNames )
		{
			order++;
			if( GUI.Button( new Rect( 10, Screen.height - 25 * order, 100, 25 ), name ) ) 
			{
				CreateUnitView( name, UnitTeam.Attacker );
			}
			if( GUI.Button( new Rect( Screen.width - 110, Screen.height - 25 * order, 100, 25 ), name ) ) 
			{
				CreateUnitView( name, UnitTeam.Defender );
			}
		}
		
		// Buttons Special
		if( GUI.Button( new Rect( 120, Screen.height - 25, 60, 25 ), "Level 3" ) ) 
		{
			ChangeUnitLevel( 3, UnitTeam.Attacker );
		}
		if( GUI.Button( new Rect( 120, Screen.height - 50, 60, 25 ), "Level 2" ) ) 
		{
			ChangeUnitLevel( 2, UnitTeam.Attacker );
		}
		if( GUI.Button( new Rect( 120, Screen.height - 75, 60, 25 ), "Level 1" ) ) 
		{
			ChangeUnitLevel( 1, UnitTeam.Attacker );
		}
		if( GUI.Button( new Rect( Screen.width - 180, Screen.height - 25, 60, 25 ), "Level 3" ) ) 
		{
			ChangeUnitLevel( 3, UnitTeam.Defender );
		}
		if( GUI.Button( new Rect( Screen.width - 180, Screen.height - 50, 60, 25 ), "Level 2" ) ) 
		{
			ChangeUnitLevel( 2, UnitTeam.Defender );
		}
		if( GUI.Button( new Rect( Screen.width - 180, Screen.height - 75, 60, 25 ), "Level 1" ) ) 
		{
			ChangeUnitLevel( 1, UnitTeam.Defender );
		}
		
		if( GUI.Button( new Rect( Screen.width / 2 - 50, Screen.height - 25, 100, 25 ), "Swap Teams" ) ) 
		{
			SwapTeams();
		}
		
		// Sliders
		Distance = GUI.HorizontalSlider( new Rect( Screen.width / 2 - 150, 35, 300, 30 ), distance, 0f, 10f );
		GUI.Label( new Rect( Screen.width / 2 - 50, 10, 100, 30 ), "DISTANCE" );
		GUI.Label( new Rect( Screen.width / 2 - 20, 20, 40, 30 ), distance.ToString("0.00") );
		
		Speed = GUI.HorizontalSlider( new Rect( Screen.width - 110, 35, 100, 30 ), speed, 0f, 5f );
		GUI.Label( new Rect( Screen.width - 105, 10, 100, 30 ), "SPEED" );
		GUI.Label( new Rect( Screen.width - 75, 20, 40, 30 ), speed.ToString("0.00") );
		
		// Opening any of the three dropdowns closes the other two, so at most one list shows at a
		// time.
		if( animationDropdownOpened )
		{
			if( GUI.Button( new Rect( 10, 10, 60, 25 ), AttackAnimation.ToString() + " ^" ) ) 
			{
				animationDropdownOpened = false;
			}
			if( GUI.Button( new Rect( 10, 35, 60, 25 ), AttackAnimationType.Front.ToString() ) ) 
			{
				SetAttackAnimation( AttackAnimationType.Front );
			}
			if( GUI.Button( new Rect( 10, 60, 60, 25 ), AttackAnimationType.Side.ToString() ) ) 
			{
				SetAttackAnimation( AttackAnimationType.Side );
			}
			if( GUI.Button( new Rect( 10, 85, 60, 25 ), AttackAnimationType.Top.ToString() ) ) 
			{
				SetAttackAnimation( AttackAnimationType.Top );
			}
		}
		else
		{
			if( GUI.Button( new Rect( 10, 10, 60, 25 ), AttackAnimation.ToString() + " v" ) ) 
			{
				animationDropdownOpened = true;
				animationEndDropdownOpened = false;
				resultDropdownOpened = false;
			}
		}
		
		if( animationEndDropdownOpened )
		{
			if( GUI.Button( new Rect( 80, 10, 90, 25 ), AttackAnimationEnd.ToString() + " ^" ) ) 
			{
				animationEndDropdownOpened = false;
			}
			if( GUI.Button( new Rect( 80, 35, 90, 25 ), AttackAnimationEndType.Interrupt.ToString() ) ) 
			{
				SetAttackAnimationEnd( AttackAnimationEndType.Interrupt );
			}
			if( GUI.Button( new Rect( 80, 60, 90, 25 ), AttackAnimationEndType.Past.ToString() ) ) 
			{
				SetAttackAnimationEnd( AttackAnimationEndType.Past );
			}
		}
		else
		{
			if( GUI.Button( new Rect( 80, 10, 90, 25 ), AttackAnimationEnd.ToString() + " v" ) ) 
			{
				animationDropdownOpened = false;
				animationEndDropdownOpened = true;
				resultDropdownOpened = false;
			}
		}
		
		if( resultDropdownOpened )
		{
			if( GUI.Button( new Rect( 180, 10, 90, 25 ), AttackResult.ToString() + " ^" ) ) 
			{
				resultDropdownOpened = false;
			}
			if( GUI.Button( new Rect( 180, 35, 90, 25 ), AttackResultType.Block.ToString() ) ) 
			{
				SetAttackResult( AttackResultType.Block );
			}
			if( GUI.Button( new Rect( 180, 60, 90, 25 ), AttackResultType.Dodge.ToString() ) ) 
			{
				SetAttackResult( AttackResultType.Dodge );
			}
			if( GUI.Button( new Rect( 180, 85, 90, 25 ), AttackResultType.GetHit.ToString() ) ) 
			{
				SetAttackResult( AttackResultType.GetHit );
			}
			if( GUI.Button( new Rect( 180, 110, 90, 25 ), AttackResultType.GetHitDead.ToString() ) ) 
			{
				SetAttackResult( AttackResultType.GetHitDead );
			}
		}
		else
		{
			if( GUI.Button( new Rect( 180, 10, 90, 25 ), AttackResult.ToString() + " v" ) ) 
			{
				animationDropdownOpened = false;
				animationEndDropdownOpened = false;
				resultDropdownOpened = true;
			}
		}
	}
}
