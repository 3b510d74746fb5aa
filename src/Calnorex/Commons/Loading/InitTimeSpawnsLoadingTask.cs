/*
 * Brings time spawns up to date during loading. SetUp collects the items tagged "TimeSpawnable".
 * Update then handles one item per frame: it synchronizes a spawnable whose time machine already
 * exists, or creates that time machine when it is auto-create and its lock check passes. Progress
 * is the share of items visited so far, based on the counter that Update advances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Calnorex.Commons.Models.Capabilities.Timers;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Timers;
using Calnorex.Commons.Models.Timers.Definitions;
using Calnorex.Commons.Services.Locks;
using Calnorex.Commons.Services.Timers;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Loading {

    /// <summary>
    /// Inicializa los TimeSpawns.
    /// </summary>
    public class InitTimeSpawnsLoadingTask : BaseLoadingTask {
        
        protected IList<ItemDefinition> spawnableItems;
        protected int processed;

        public InitTimeSpawnsLoadingTask() : base(1f) {}
        public InitTimeSpawnsLoadingTask(float weight) : base(weight) {}

        public override bool RequiresContext { get { return true; } }

        [Inject] private ITimeMachineService TimeMachineService { get; set; }

        [Inject] private ITimeSpawnService TimeSpawnService { get; set; }

        [Inject] private ILockService LockService { get; set; }

        /// <summary>
        /// Must run before Update, because Update walks spawnableItems and Progress reads both
        /// fields. Resetting processed lets the task be set up again.
        /// </summary>
        public override void SetUp() {
            var items = SettingsModel.Instance.GetSettings<ItemSettings>();
            spawnableItems = items.GetItemsByTag("TimeSpawnable");
            processed = 0;
        }

        /// <summary>
        /// Inicializa los TimeSpawns.
        /// </summary>
        public override IEnumerator Update() {
            // One timestamp is taken for the whole loop, so every item is synchronized or created
            // against the same instant.
            var time = DateTimeHelper.Current();
            foreach (var item in spawnableItems) {
                if (item.HasCapability<ITimeSpawnable>()) {
                    var spawnable = item.GetCapability<ITimeSpawnable>();
                    var tmd = spawnable.TimeMachine;
                    var tm = TimeMachineService.GetTimeMachine(tmd.Code);
                    if (tm != null) {
                        TimeSpawnService.Synchronize(spawnable, time);

                    } else if (tmd.AutoCreate && LockService.CheckLock(tmd.Lock)) {
                        TimeMachineService.CreateTimeMachine(tmd.Code, time);
                    }
                }
                // Counted for every item, including those without the capability, so Progress
                // reaches 1 after the last item.
                processed++;
                yield return null;
            }
        }
        
        /// <summary>
        /// Returns 0 for a null or empty list; otherwise, for example, 3 processed of 12 gives
        /// 0.25.
        /// </summary>
        public override float Progress { get { return spawnableItems == null || spawnableItems.Count == 0 ? 0 : Convert.ToSingle(processed) / spawnableItems.Count; } }
        
    }
}
