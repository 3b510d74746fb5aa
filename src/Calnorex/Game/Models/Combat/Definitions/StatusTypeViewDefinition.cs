/*
 * Describes how a status type is shown: an icon name, whether damage and the status itself are
 * displayed, and two colors for the attack display. HasIcon is derived from the icon name.
 */
using UnityEngine;

namespace Calnorex.Game.Models.Combat.Definitions {
    public class StatusTypeViewDefinition {

        public StatusTypeViewDefinition(string name, string iconName, bool showDamage, bool showStatus, Color attackBackColor, Color attackIconColor) {
            this.Name = name;
            this.IconName = iconName;
            this.ShowDamage = showDamage;
            this.ShowStatus = showStatus;
            this.AttackBackColor = attackBackColor;
            this.AttackIconColor = attackIconColor;
        }

        public string Name { get; private set; }
        public string IconName { get; private set; }
        public bool ShowDamage { get; private set; }
        public bool ShowStatus { get; private set; }
        public Color AttackBackColor { get; private set; }
        public Color AttackIconColor { get; private set; }
        /// <summary>
        /// False for both null and empty icon names, so an instance built by Empty reports no icon.
        /// </summary>
        public bool HasIcon { get { return !string.IsNullOrEmpty(this.IconName); } }

        public static StatusTypeViewDefinition Empty() {
            // Both colors are Color.white and both show flags are false.
            return new StatusTypeViewDefinition(string.Empty, string.Empty, false, false, Color.white, Color.white);
        }

    }
}
