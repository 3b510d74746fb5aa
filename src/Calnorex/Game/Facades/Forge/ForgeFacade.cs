/*
 * Decides whether the forge is open and, when it is not, shows the locked-features popup.
 * Unlocking needs the "game.forge" switch plus either a finished-tutorial counter or a current
 * tutorial whose name starts with "ShowForgeTown". The number of conquered territories required is
 * read from that tutorial's lock by scanning its function conditions.
 */
namespace Calnorex.Game.Facades.Forge
{
    using System.Collections.Generic;
    using Calnorex.Commons.Facades;
    using Calnorex.Commons.Facades.Counters;
    using Calnorex.Commons.Facades.Tutorials;
    using Calnorex.Commons.Models.Locks;
    using Calnorex.Commons.Models.Locks.Conditions;
    using Calnorex.Commons.Models.Tutorials.Definitions;
    using Calnorex.Commons.Popups;
    using Calnorex.Commons.Services.Switches;
    using Calnorex.Commons.Settings;
    using Calnorex.Game.Facades.Maps;
    using Calnorex.Game.Popups;

    public class ForgeFacade : BaseFacade
    {
        public const string TutorialName = "ShowForgeTown";
        /// <summary>
        /// Counter id checked by IsTutorialDone; a value above zero means the forge tutorial is
        /// done.
        /// </summary>
        public const int TutorialCounter = 8888;

        private GamePopupManager PopupManager { get; set; }

        private SwitchService SwitchService { get; set; }

        private TutorialFacade TutorialFacade { get; set; }

        private CounterFacade CounterFacade { get; set; }

        private MapFacade MapFacade { get; set; }

        /// <summary>
        /// The switch is checked first and short-circuits, so with "game.forge" off the forge stays
        /// locked even after the tutorial is finished.
        /// </summary>
        public bool IsUnlocked()
        {
            return this.IsEnabled() && (this.IsTutorialDone() || this.TutorialFacade.GetCurrentTutorialName().StartsWith(TutorialName));
        }

        public bool IsEnabled()
        {
            return this.SwitchService.IsEnabled("game.forge");
        }

        public bool IsTutorialDone()
        {
            return this.CounterFacade.GetValue(TutorialCounter) > 0;
        }

        /// <summary>
        /// Returns null when unlocked, leaving any forge screen to the caller; otherwise it shows
        /// and returns the locked popup. Unlike the dungeon popup, this one gets no territory
        /// counts.
        /// </summary>
        public Popup Enter()
        {
            if (this.IsUnlocked())
            {
                return null;
            }

            LockedFeaturesPopup lockedFeaturesPopup = this.PopupManager.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
            lockedFeaturesPopup.Features = "Forge";
            this.PopupManager.Show(lockedFeaturesPopup);

            return lockedFeaturesPopup;
        }

        public int GetUnlockRequiredTerritories()
        {
            return this.GetRequiredTerritoriesFromLock(this.GetTutorialLock());
        }

        /// <summary>
        /// The first function condition whose variable starts with "GC:CONQUERED_TERRITORIES"
        /// supplies the count; a null lock or no match gives 0.
        /// </summary>
        private int GetRequiredTerritoriesFromLock(Lock lockObject)
        {
            if (lockObject != null)
            {
                System.Collections.Generic.IEnumerable<FunctionUnlockCondition> unlockConditions = lockObject.GetUnlockConditions<FunctionUnlockCondition>();
                foreach (FunctionUnlockCondition unlockCondition in unlockConditions)
                {
                    if (unlockCondition.Function.Var.StartsWith("GC:CONQUERED_TERRITORIES"))
                    {
                        return unlockCondition.Quantity;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// The returned lock may be null, and GetRequiredTerritoriesFromLock accepts that.
        /// </summary>
        private Lock GetTutorialLock()
        {
            TutorialSettings settings = SettingsModel.Instance.GetSettings<TutorialSettings>();
            TutorialDefinition def = settings.GetTutorialDefinition(TutorialName);

            return def.Lock;
        }
    }
}
