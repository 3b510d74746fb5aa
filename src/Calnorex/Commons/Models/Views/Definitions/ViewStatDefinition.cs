namespace Calnorex.Commons.Models.Views.Definitions
{
    /// <summary>
    /// How a stat (coins, gems, xp, ...) is shown: its icon in an atlas.
    /// </summary>
    public class ViewStatDefinition
    {
        public ViewStatDefinition(string name, string iconName, string atlasName)
        {
            Name = name;
            IconName = iconName;
            AtlasName = atlasName;
        }

        public string Name { get; private set; }

        public string IconName { get; private set; }

        public string AtlasName { get; private set; }
    }
}
