/*
 * Shows a blocking popup describing one active skill: SetData stores the attack and looks up its
 * source's view definition, then Init draws the skill and element icons and fills the sourceName,
 * skillName and skillType placeholders. SetData must run before Init, because Init reads both
 * stored fields.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Game.Combat;
using Calnorex.Game.Models.Units.Definitions;

public class SkillInfoPopup : GamePopup {

		public Action OnDoneClosing;
		public UISprite SkillIcon;
		public UISprite ElementIcon;

		private ViewDefinition sourceView;
		private AttackDefinition attack;

		public SkillInfoPopup() {
				this.BlockScreen = true;
				this.CloseButtonEnabled = false;
		}

		protected override void Init() {
				base.Init();
				CombatUtils.UpdateSkillIcon(SkillIcon, ElementIcon, attack);
				SetReplaceValue("sourceName", sourceView.Name);
				SetReplaceValue("skillName", attack.View.Special);
				replaceObjs.Add("skillType", "ActiveSkill");
				this.RefreshLocalization();
		}

		public void SetData(int sourceCode, AttackDefinition selectedAttack) {
				this.attack = selectedAttack;
				ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
				this.sourceView = viewSettings.GetViewDefinition(attack.SourceCode);
		}

		protected override void AfterClose() {
				// The callback runs before base.AfterClose, and only when a listener was assigned.
				if (OnDoneClosing != null) {
						OnDoneClosing();
				}
				base.AfterClose();
		}
}
