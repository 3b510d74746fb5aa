/*
 * Item parser that drops development-only items when the Prod profile is active and keeps every
 * other item.
 */
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Utils.Environment;

namespace Calnorex.Game.Settings.Parsers
{
    public class GameItemSettingsParser : ItemSettingsParser
    {
        public GameItemSettingsParser(string path) : base(path)
        {
        }

        protected override bool MustInclude(ItemDefinitionDto item)
        {
            // For example, an item with OnlyForDevelopment true is kept unless CheckProfiles
            // reports the Prod profile.
            return !item.OnlyForDevelopment || !EnvironmentHelper.CheckProfiles(Profile.Prod.Name);
        }
    }
}
