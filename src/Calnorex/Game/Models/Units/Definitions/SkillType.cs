/*
 * Pairs a skill type name with an integer modifier, both fixed at construction.
 */
namespace Calnorex.Game.Models.Units.Definitions
{
    public class SkillType
    {
        public string Name { get; private set; }
        public int Modifier { get; private set; }

        public SkillType(string name, int modifier)
        {
            Name = name;
            Modifier = modifier;
        }
    }
}
