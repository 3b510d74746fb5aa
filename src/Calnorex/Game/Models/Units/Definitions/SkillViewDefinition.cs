/*
 * Holds a skill's display name and an optional special value.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public class SkillViewDefinition
    {
        public string Name { get; private set; }
        public string Special { get; private set; }

        /// <summary>
        /// True only when Special is neither null nor empty.
        /// </summary>
        public bool HasSpecial
        {
            get { return !string.IsNullOrEmpty(Special); }
        }

        public SkillViewDefinition(string name, string special)
        {
            Name = name;
            Special = special;
        }
    }
}
