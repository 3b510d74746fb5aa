using UnityEngine;
using Calnorex.Commons.Models.Cards;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Models.Views.Holders;
using Calnorex.Game.Models.Definitions;
using Calnorex.Game.Models.Views.Definitions;
using Calnorex.Commons.Injection;
using Calnorex.Game.Character.GameController;
using Calnorex.Game.Components.Abilities.Def.DTO;
using Calnorex.Game.Characters.Abilities.Parsers;
using Calnorex.Game.Loaders;
using Calnorex.Game.Facades.Definitions;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models.Characters;
using Calnorex.Game.Context;
using Calnorex.Game.Facades.Character;
using Calnorex.Commons.Utils.Extensions;
using Calnorex.Game.Models;
using Calnorex.Game.States.Tutorials;
using Commons.Game.Models.Cards;
using Calnorex.Game.Components.Abilities;
using Calnorex.Game.Components.Abilities.Def;
using Calnorex.Game.Actions.Character;

/// <summary>
/// Shows only the icon sprite named by the card. SpellIcon must be assigned on the prefab.
/// </summary>
public class SpellCardView : GameCardView
{
	public UISprite SpellIcon;

	public SpellCardView()
	{
	}

	protected override void Init()
	{
		base.Init();
		// The card is set to its front face at Init.
		FlipToFace(FrontFace, false, true);
	}

	public override void Refresh()
	{
        base.Refresh();

        // The model must be a SpellCard, or this cast throws InvalidCastException.
        var card = (SpellCard)Card;

		SpellIcon.spriteName = card.IconName;
	}
}
