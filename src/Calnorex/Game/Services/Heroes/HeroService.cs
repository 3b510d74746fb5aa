using System;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Events;
using Calnorex.Commons.Models.Capabilities.States;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Csv;
using Calnorex.Game.Events.Heroes;
using Calnorex.Game.Facades.Heroes;
using Calnorex.Game.Models.Units;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Services.Heroes
{
    /// <summary>
    /// The hero lives on its pedestal, the shogun altar of the town: the altar's state says
    /// whether the hero woke up (Waiting and WakingUp come before) and whether it is ready to
    /// fight (not while Healing); its info keeps the equipment worn and the look.
    /// </summary>
    public class HeroService : IHeroService
    {
        public const string PedestalTag = "shogunAltar";
        public const string EquipmentKey = "equipment";
        public const string GenderKey = "gender";
        public const string SkinKey = "skin";
        public const string HairKey = "hair";

        /// <summary>
        /// The altar's action that sends a ready hero to heal, and the one that ends the healing.
        /// </summary>
        public const string WoundAction = "wound";
        public const string HealAction = "heal";

        private static readonly string[] SleepingStates = { "Waiting", "WakingUp" };
        private const string HealingState = "Healing";

        /// <summary>
        /// How many pieces the hero wears: one of each kind of equipment (weapon, armor, helmet,
        /// ring, bracer, necklace); runes are for the other units.
        /// </summary>
        public const int EquipmentCapacity = 6;

        private IItemService ItemService { get; set; }
        private IStateService StateService { get; set; }
        private BasicEventManager BasicEventManager { get; set; }

        public int GetHeroCode()
        {
            return SettingsModel.Instance.GetSettings<UnitSettings>().ShogunDefinition.Code;
        }

        /// <summary>
        /// Null when the town has no altar.
        /// </summary>
        public Item GetPedestal()
        {
            return ItemService.GetItemsByTag(PedestalTag).FirstOrDefault();
        }

        public bool IsHeroAwake()
        {
            string state = GetPedestalState();
            return state != null && Array.IndexOf(SleepingStates, state) < 0;
        }

        public bool IsHeroReady()
        {
            return IsHeroAwake() && GetPedestalState() != HealingState;
        }

        public void WoundHero()
        {
            StateService.PerformInternalAction(GetPedestal(), WoundAction);
        }

        public void HealHero()
        {
            StateService.PerformInternalAction(GetPedestal(), HealAction);
        }

        public int GetEquipmentCapacity()
        {
            return EquipmentCapacity;
        }

        public IEnumerable<int> GetEquippedItems()
        {
            return CsvHelper.GetIntegers(GetInfo(EquipmentKey));
        }

        public void SetEquippedItems(IEnumerable<int> codes)
        {
            int[] equipment = codes.ToArray();
            SetInfo(new Dictionary<string, string> { { EquipmentKey, string.Join(",", equipment) } });
            BasicEventManager.Dispatch(this, new EquipHeroEventArgs(equipment));
        }

        /// <summary>
        /// Empty until the player chose a look.
        /// </summary>
        public CustomizationInfo GetCustomization()
        {
            Item pedestal = GetPedestal();
            if (pedestal == null || !pedestal.Info.ContainsKey(GenderKey))
            {
                return CustomizationInfo.Empty();
            }
            return GetEnemyCustomization(new Dictionary<string, string> {
                { GenderKey, GetInfo(GenderKey) }, { SkinKey, GetInfo(SkinKey) }, { HairKey, GetInfo(HairKey) }
            });
        }

        /// <summary>
        /// The values are the gender, the skin colour's id and the hair colour's id, in that order.
        /// </summary>
        public CustomizationInfo GetEnemyCustomization(IList<string> values)
        {
            return GetEnemyCustomization(new Dictionary<string, string> {
                { GenderKey, values[0] }, { SkinKey, values[1] }, { HairKey, values[2] }
            });
        }

        public CustomizationInfo GetEnemyCustomization(Dictionary<string, string> attributes)
        {
            HeroGender gender = (HeroGender)Enum.Parse(typeof(HeroGender), attributes[GenderKey], true);
            return new CustomizationInfo(gender, int.Parse(attributes[SkinKey]), int.Parse(attributes[HairKey]));
        }

        public Dictionary<string, string> GetAttributes(CustomizationInfo customization)
        {
            return new Dictionary<string, string> {
                { GenderKey, customization.Gender.ToString() },
                { SkinKey, customization.SkinColor.Id.ToString() },
                { HairKey, customization.HairColor.Id.ToString() }
            };
        }

        public void CustomizeHero(CustomizationInfo customization)
        {
            SetInfo(GetAttributes(customization));
            BasicEventManager.Dispatch(this, new CustomizeHeroEventArgs(customization));
        }

        private string GetPedestalState()
        {
            Item pedestal = GetPedestal();
            IStateful stateful = pedestal == null ? null : pedestal.GetCapability<IStateful>();
            return stateful == null || stateful.LastKnownState == null ? null : stateful.LastKnownState.Name;
        }

        private string GetInfo(string key)
        {
            object value;
            Item pedestal = GetPedestal();
            return pedestal != null && pedestal.Info.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }

        private void SetInfo(Dictionary<string, string> attributes)
        {
            Item pedestal = GetPedestal();
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                pedestal.Info[attribute.Key] = attribute.Value;
            }
            ItemService.UpdateItem(pedestal);
        }
    }
}
