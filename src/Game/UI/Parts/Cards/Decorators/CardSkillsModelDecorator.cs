/*
 * Exposes a UnitCardModel through ICardSkillsModel. Level and name values pass straight through,
 * and the icon names for the two skill elements are built from the element values.
 */
using Calnorex.Game.Facades.Runes;
using Calnorex.Game.UI.Parts.Cards;

namespace Game.UI.Parts.Cards.Decorators
{
	public class CardSkillsModelDecorator : ICardSkillsModel
	{
		private UnitCardModel model;
		
		public	CardSkillsModelDecorator( UnitCardModel model )
		{
			this.model = model;
		}
		
		public int UnitMaxLevel
		{
			get { return model.UnitMaxLevel; }
		}
		
		public int UnitLevel
		{
			get { return model.UnitLevel; }
		}
		
		public int ViewLevel
		{
			get { return model.UnitViewLevel;}
		}
		
		public string UnitName
		{
			get { return model.UnitName;}
		}
		
		public string Skill1ElementIcon
		{
			// Lowercases the element's enum name and appends "Icon". For example, a value named
			// Fire yields "fireIcon".
			get	{ return model.Skill1ElementType.ToString().ToLower() + "Icon"; }
		}
		
		public string Skill2ElementIcon
		{
			get { return model.Skill2ElementType.ToString().ToLower() + "Icon"; }
		}

}
}
