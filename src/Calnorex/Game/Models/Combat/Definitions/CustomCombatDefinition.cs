/*
 * Carries the setup of one custom combat as read-only values assigned once in the constructor:
 * team and AI identifiers for the user and the opponent, a terrain code, a mission type, an
 * optional random seed, two integer chances, nine boolean switches, and an end-of-combat world
 * target with its tag. No member computes or validates anything, so callers get back exactly what
 * was passed in, nulls included.
 */
namespace Calnorex.Game.Models.Combat.Definitions {
    public class CustomCombatDefinition {

        public CustomCombatDefinition(string name, int? randomSeed, string userTeam, string opponentTeam, int terrainCode, string missionType, int userStartChance, bool deployingDefense, bool presentHero, bool skipDeploy, bool skipCoinFlip, bool skipResults, bool hideHUD, bool hideRules, bool hideHeroXP, bool useServer, string userAI, string opponentAI, int opponentAIRandomChance, string endWorldTarget, string endWorldTargetTag) {
            this.Name = name;
            this.RandomSeed = randomSeed;
            this.UserTeam = userTeam;
            this.OpponentTeam = opponentTeam;
            this.TerrainCode = terrainCode;
            this.MissionType = missionType;
            this.UserStartChance = userStartChance;
            this.DeployingDefense = deployingDefense;
            this.PresentHero = presentHero;
            this.SkipDeploy = skipDeploy;
            this.SkipCoinFlip = skipCoinFlip;
            this.SkipResults = skipResults;
            this.HideHUD = hideHUD;
            this.HideRules = hideRules;
            this.HideHeroXP = hideHeroXP;
            this.UseServer = useServer;
            this.UserAI = userAI;
            this.OpponentAI = opponentAI;
            this.OpponentAIRandomChance = opponentAIRandomChance;
            this.EndWorldTarget = endWorldTarget;
            this.EndWorldTargetTag = endWorldTargetTag;
        }

        public string Name { get; private set; }
        /// <summary>
        /// Nullable, so a definition may carry no seed at all; this type does not substitute one.
        /// </summary>
        public int? RandomSeed { get; private set; }
        public string UserTeam { get; private set; }
        public string OpponentTeam { get; private set; }
        public int TerrainCode { get; private set; }
        public string MissionType { get; private set; }
        /// <summary>
        /// Stored as given; no range is enforced on this value or on OpponentAIRandomChance.
        /// </summary>
        public int UserStartChance { get; private set; }
        public bool DeployingDefense { get; private set; }
        public bool PresentHero { get; private set; }
        public bool SkipDeploy { get; private set; }
        public bool SkipCoinFlip { get; private set; }
        public bool SkipResults { get; private set; }
        public bool HideHUD { get; private set; }
        public bool HideRules { get; private set; }
        public bool HideHeroXP { get; private set; }
        public bool UseServer { get; private set; }
        public string UserAI { get; private set; }
        public string OpponentAI { get; private set; }
        public int OpponentAIRandomChance { get; private set; }
        public string EndWorldTarget { get; private set; }
        public string EndWorldTargetTag { get; private set; }

    }
}
