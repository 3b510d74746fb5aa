/*
 * Fills a non-modal tooltip with the same skill details as the skill popup, but hands a fresh
 * placeholder dictionary straight to its LocaleFiller instead of using popup replacement values.
 * Init caches the view settings, so SetData must be called only after Init.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units.Definitions;

public class SkillInfoTooltip : Actor {

		public UISprite SkillIcon;
		public UISprite ElementIcon;
		public LocaleFiller LocaleFiller;

		private ViewSettings viewSettings;

		public SkillInfoTooltip() {
		}

		public override bool RequiresContext {
				get {
						return false;
				}
		}

		protected override void Init() {
				base.Init();
				viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
		}

		public void SetData(int sourceCode, AttackDefinition attack) {
				ViewDefinition view = viewSettings.GetViewDefinition(attack.SourceCode);
				CombatUtils.UpdateSkillIcon(SkillIcon, ElementIcon, attack);
				// A new dictionary on each call means no placeholder left from a previously shown
				// skill can carry over.
				Dictionary<string, object> replaceObjs = new Dictionary<string, object>();
				replaceObjs["sourceName"] = view.Name;
				replaceObjs["skillName"] = attack.View.Special;
				replaceObjs["skillType"] = "ActiveSkill";
				LocaleFiller.Refresh(replaceObjs);
		}
}
