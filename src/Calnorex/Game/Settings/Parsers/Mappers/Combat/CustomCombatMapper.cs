/*
 * Copies a custom combat DTO into a CustomCombatDefinition, turning its optional flags, AI names
 * and opponent AI random chance into concrete values.
 */
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Combat
{
    public class CustomCombatMapper : IMapper<CustomCombatDefinition, CustomCombatDto>
    {
        public CustomCombatDefinition Map(CustomCombatDto source)
        {
            // The flags from DeployingDefense through HideHeroXP are true only when set and true,
            // so a missing value means false, whereas UseServer is true unless it is set to false.
            // A null or empty user or opponent AI becomes "CombatPlayerAI", and a missing opponent
            // AI random chance becomes 100. Name, random seed, teams, terrain code, mission type,
            // user start chance and both end world target fields pass through unchanged, in the
            // constructor's argument order.
            return new CustomCombatDefinition(source.Name,
                                              source.RandomSeed,
                                              source.UserTeam,
                                              source.OpponentTeam,
                                              source.TerrainCode,
                                              source.MissionType,
                                              source.UserStartChance,
                                              source.DeployingDefense.HasValue && source.DeployingDefense.Value,
                                              source.PresentHero.HasValue && source.PresentHero.Value,
                                              source.SkipDeploy.HasValue && source.SkipDeploy.Value,
                                              source.SkipCoinFlip.HasValue && source.SkipCoinFlip.Value,
                                              source.SkipResults.HasValue && source.SkipResults.Value,
                                              source.HideHUD.HasValue && source.HideHUD.Value,
                                              source.HideRules.HasValue && source.HideRules.Value,
                                              source.HideHeroXP.HasValue && source.HideHeroXP.Value,
                                              !source.UseServer.HasValue || source.UseServer.Value,
                                              !string.IsNullOrEmpty(source.UserAI) ? source.UserAI : "CombatPlayerAI",
                                              !string.IsNullOrEmpty(source.OpponentAI) ? source.OpponentAI : "CombatPlayerAI",
                                              !source.OpponentAIRandomChance.HasValue ? 100 : source.OpponentAIRandomChance.Value,
                                              source.EndWorldTarget,
                                              source.EndWorldTargetTag);
        }
    }
}
