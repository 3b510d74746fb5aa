/*
 * Turns a parsed gaming configuration into gaming settings that hold achievements and
 * leaderboards. Map builds both with mappers that share the ParserContext, keys achievements by
 * their integer Code and leaderboards by their AggregateId, then yields one settings object. All
 * achievements are mapped before any leaderboard, and an error in either loop stops the parse
 * before anything is yielded.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Gaming.Definitions;
using Calnorex.Commons.Settings.Gaming;
using Calnorex.Commons.Settings.Parsers.Dtos.Gaming;
using Calnorex.Commons.Settings.Parsers.Mappers.Gaming;

namespace Calnorex.Commons.Settings.Parsers
{
    public class GamingSettingsParser : BaseSettingsParser<GamingConfigDto>
    {
        public GamingSettingsParser(string path) : base(path)
        {
        }

        protected override IEnumerator Map(GamingConfigDto config, ParserContext context)
        {
            // Both dictionaries are filled here and passed whole to CreateSettings.
            Dictionary<int, AchievementDefinition> achievements = new Dictionary<int, AchievementDefinition>();
            Dictionary<string, LeaderboardDefinition> leaderboards = new Dictionary<string, LeaderboardDefinition>();

            var achievementDefinitionMapper = new AchievementDefinitionMapper(context);
            // config.Achievements must not be null, since foreach over null throws.
            foreach (AchievementDefinitionDto achievementDefinitionDto in config.Achievements)
            {
                AchievementDefinition achievementDefinition = achievementDefinitionMapper.Map(achievementDefinitionDto);
                // Dictionary.Add throws ArgumentException on a duplicate key, so two achievements
                // with the same Code, for example both 5, stop the parse.
                achievements.Add(achievementDefinition.Code, achievementDefinition);
            }

            var leaderboardDefinitionMapper = new LeaderboardDefinitionMapper(context);
            // config.Leaderboards must not be null either.
            foreach (LeaderboardDefinitionDto leaderboardDefinitionDto in config.Leaderboards)
            {
                LeaderboardDefinition leaderboardDefinition = leaderboardDefinitionMapper.Map(leaderboardDefinitionDto);
                // A repeated AggregateId throws here too, and a null AggregateId throws
                // ArgumentNullException, since a Dictionary does not accept null string keys.
                leaderboards.Add(leaderboardDefinition.AggregateId, leaderboardDefinition);
            }

            // The single yield runs only after both loops have finished without error.
            yield return CreateSettings(achievements, leaderboards);
        }
        
        /// <summary>
        /// Virtual so that a subclass can wrap the same two dictionaries in another ISettings type.
        /// </summary>
        protected virtual ISettings CreateSettings(Dictionary<int, AchievementDefinition> achievements, Dictionary<string, LeaderboardDefinition> leaderboards)
        {
            return new GamingSettings(achievements, leaderboards);
        }
    }
}
