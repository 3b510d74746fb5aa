/*
 * Sea combat card view that takes all its behavior from UnitInfoCardView.
 */
using Calnorex.Game.Models.Cards;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Items;
using Calnorex.Commons.Models;
using Calnorex.Game.Characters.Factory;

public class SeaCombatCardView : UnitInfoCardView
{
}
