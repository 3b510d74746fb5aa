/*
 * Reports, as a dimension string, the level number of the user's LeveledStat whose unit is named
 * at construction. The constructor resolves the unit once and logs an error if the name is
 * unknown. Provide then reads the current stats through UserStatsService and returns null when the
 * unit, the stats or that stat is missing.
 */
using System.Reflection;
using log4net;
using Calnorex.Commons.Models.Stats;
using Calnorex.Commons.Providers;
using Calnorex.Commons.Services.Stats;

namespace Calnorex.Commons.Services.Tracking.GoogleAnalytics.Dimensions
{
    public class GALeveledStatDimensionProvider : StringDataProvider
    {

        #region Services
        /// <summary>
        /// Provide calls this without a null check, so it must be assigned before the first Provide
        /// call.
        /// </summary>
        public IUserStatsService UserStatsService;
        #endregion

        /// <summary>
        /// Stays null for an unknown name, and every Provide call then returns null.
        /// </summary>
        private IStatUnit unit;

        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public GALeveledStatDimensionProvider(string name)
            : base()
        {
            this.unit = StatUnit.GetByName(name);
            if (this.unit == null) {
                log.ErrorFormat("Error initializing GALeveledStatDimensionProvider for unit {0}. Not found", name);
            }
        }

        public override string Provide()
        {
            if (this.unit == null) {
                return null;
            }
            UserStats stats = this.UserStatsService.GetStats();
            if (stats == null) {
                log.Debug("Skip dimension because user was not found");
                return null;
            }
            LeveledStat stat = stats.GetStat<LeveledStat>(unit);
            if (stat == null) {
                log.ErrorFormat("Skip dimension because user does not have {0} stat", unit.Name);
                return null;
            }
            // Returns only the level's number as text, for example "3".
            return stat.GetLevel().Num.ToString();
        }
    }
}
