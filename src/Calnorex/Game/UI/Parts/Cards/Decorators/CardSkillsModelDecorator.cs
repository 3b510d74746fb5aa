/*
 * Exposes a unit card's two special skills along with its name and levels. The skills are resolved
 * once in the constructor, while the name and level properties read the wrapped card model on
 * every access.
 */
using Calnorex.Commons.Settings;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.UI.Parts.Cards.Decorators
{
	public class CardSkillsModelDecorator : ICardSkillsModel
	{
		private UnitCardModel model;

		public CardSkillsModelDecorator (UnitCardModel model)
		{
			this.model = model;

			var levelDef = model.UnitDefinition;
			// A view with an OriginalCode takes its skills from the unit definition that code
			// points to, looked up through UnitSettings, rather than from this card's own
			// definition.
			if(model.UnitDefinition.ViewDefinition.OriginalCode != null)
			{
				levelDef = unitSettings.GetUnitDefinition(model.UnitDefinition.ViewDefinition.OriginalCode.Value);
			}
			var skills = UnitSpecialSkillInfo.GetSpecialSkillInfos(levelDef);
			// A missing key gives null, so callers must check each skill before using it.
			Skill1 = !skills.ContainsKey(UnitSpecialSkillInfo.SKILL1_NAME) ? null : skills[UnitSpecialSkillInfo.SKILL1_NAME];
			Skill2 = !skills.ContainsKey(UnitSpecialSkillInfo.SKILL2_NAME) ? null : skills[UnitSpecialSkillInfo.SKILL2_NAME];
		}

		private UnitSettings unitSettings
		{
			get { return SettingsModel.Instance.GetSettings<UnitSettings> (); }
		}

		private CombatViewSettings combatViewSettings
		{
			get { return SettingsModel.Instance.GetSettings<CombatViewSettings> (); }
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
			get { return model.UnitViewLevel; }
		}

		public string UnitName
		{
			get { return model.UnitName; }
		}

		public UnitSpecialSkillInfo Skill1 { get; private set; }
		public UnitSpecialSkillInfo Skill2 { get; private set; }

	}
}
