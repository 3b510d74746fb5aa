/*
 * Base popup for combat screens that recolors team-bound objects: Init gets the combat manager,
 * then the attacker, defender, user and opponent lists each have every object resolved to red or
 * blue from that side's team color.
 */
using System.Collections.Generic;

using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Maps;
using Calnorex.Game.Models.Users;
using Calnorex.Game.View.Skin;

using UnityEngine;

public class CombatPopup : GamePopup
{
	protected CombatManager combatManager;
	
	public List<GameObject> AttackerSkinnable;
	public List<GameObject> DefenderSkinnable;
	public List<GameObject> UserSkinnable;
	public List<GameObject> OpponentSkinnable;
	
	public CombatPopup()
		:base()
	{
		
	}
	
	protected override void Init()
	{
		base.Init();
		combatManager = Context.Instance.GetObject<CombatManager>("combatManager");

		SetSkinsInfo();
	}

	protected void SetSkinsInfo()
	{
		// A temporary resolver component is added for the resolves and destroyed right after.
		SkinComponentResolver skin = gameObject.AddComponent<SkinComponentResolver>();
		
		// Any team other than Red maps to Blue.
		ResolveSkinnableList(skin, AttackerSkinnable, combatManager.Attacker.TeamColor == Team.Red ? ColorName.Red : ColorName.Blue); 
		ResolveSkinnableList(skin, DefenderSkinnable, combatManager.Defender.TeamColor == Team.Red ? ColorName.Red : ColorName.Blue); 
		ResolveSkinnableList(skin, UserSkinnable, combatManager.User.TeamColor == Team.Red ? ColorName.Red : ColorName.Blue); 
		ResolveSkinnableList(skin, OpponentSkinnable, combatManager.Opponent.TeamColor == Team.Red ? ColorName.Red : ColorName.Blue);

		GameObject.Destroy(skin);
	}

	private void ResolveSkinnableList(SkinComponentResolver skinResolver , List<GameObject> skinnables, ColorName color)
	{
		foreach (GameObject skinnable in skinnables)
		{
			skinResolver.Resolve(color, skinnable);
		}
	}
}
