/*
 * Keeps the current summon ball offer on the town's holder item, found as the first item tagged
 * summonBallHolder. The chosen item codes live in the holder's Info map as a comma-separated
 * string, and its stateful capability gives both the state and when that state began.
 * SelectSummonBalls writes the offer, while GetSummonBalls and GetRemainingTime only read it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.States.Definitions;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Events.SummonBalls;

namespace Calnorex.Game.Services.SummonBalls
{
    /// <summary>
    /// The summon balls on offer are kept on their holder, an item of the town: in
    /// PendingSelection a new offer is due; selecting draws the balls at random among the items
    /// tagged summonBall and takes the holder to the state whose timer ends the offer.
    /// </summary>
    public class SummonBallService : ISummonBallService
    {
        public const string HolderTag = "summonBallHolder";
        public const string SummonBallTag = "summonBall";
        public const string SelectAction = "select";
        public const string SummonBallsKey = "summonBalls";
        public const string PendingSelectionState = "PendingSelection";

        /// <summary>
        /// How many balls an offer has, at most.
        /// </summary>
        public const int SelectionSize = 3;

        private IItemService ItemService { get; set; }
        private IStateService StateService { get; set; }
        private BasicEventManager BasicEventManager { get; set; }

        /// <summary>
        /// Enabled when the town has the holder.
        /// </summary>
        public bool IsEnabled()
        {
            return GetHolderItem() != null;
        }

        public Item GetHolderItem()
        {
            return ItemService.GetItemsByTag(HolderTag).FirstOrDefault();
        }

        public bool IsPendingSelection()
        {
            IStatefulStateDefinition state = GetHolderState();
            return state != null && state.Name == PendingSelectionState;
        }

        public void SelectSummonBalls()
        {
            List<int> candidates = SettingsModel.Instance.GetSettings<ItemSettings>().GetItemsByTag(SummonBallTag).Select(definition => definition.Code).ToList();
            List<int> selected = new List<int>();
            // Draws without replacement, so no code repeats: with two candidates the offer has
            // two, and with none it is empty.
            while (selected.Count < SelectionSize && candidates.Count > 0)
            {
                // Unity's integer Range leaves out the upper bound, so the index stays within the
                // list.
                int index = UnityEngine.Random.Range(0, candidates.Count);
                selected.Add(candidates[index]);
                candidates.RemoveAt(index);
            }
            // Needs a holder: with none this is null and the next line throws.
            Item holder = GetHolderItem();
            // Example: codes 12, 7 and 30 are stored as "12,7,30", the form GetSummonBalls parses
            // back.
            holder.Info[SummonBallsKey] = string.Join(",", selected);
            ItemService.UpdateItem(holder);
            // Runs after the offer is saved, and the event goes out last, carrying the same codes
            // that were stored.
            StateService.PerformInternalAction(holder, SelectAction);
            BasicEventManager.Dispatch(this, new SelectSummonBallsEventArgs(selected));
        }

        public IEnumerable<int> GetSummonBalls()
        {
            object value;
            Item holder = GetHolderItem();
            // No holder or no stored offer gives an empty sequence, never null.
            return holder != null && holder.Info.TryGetValue(SummonBallsKey, out value) ? CsvHelper.GetIntegers(Convert.ToString(value)) : new int[0];
        }

        public TimeSpan? GetRemainingTime()
        {
            Item holder = GetHolderItem();
            IStatefulStateDefinition state = GetHolderState();
            if (state == null)
            {
                return null;
            }
            int time = StateService.GetTransitionTime(holder.Definition, state.Name);
            // A transition time of zero or less means the state has no timer, so there is no
            // remaining time.
            if (time <= 0)
            {
                return null;
            }
            // Example: a state entered 600 seconds ago with a 3600-second transition gives 50
            // minutes; once that time is past, the result is clamped to zero rather than negative.
            TimeSpan remaining = holder.GetCapability<IStateful>().Since.AddSeconds(time) - DateTimeHelper.Current();
            return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
        }

        private IStatefulStateDefinition GetHolderState()
        {
            Item holder = GetHolderItem();
            IStateful stateful = holder == null ? null : holder.GetCapability<IStateful>();
            return stateful == null ? null : stateful.LastKnownState;
        }
    }
}
