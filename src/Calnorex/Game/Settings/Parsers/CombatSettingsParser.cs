using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Game.Models.Capabilities.Rarities;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Units;
using Calnorex.Game.Settings.Units;

namespace Calnorex.Game.Settings.Parsers
{
    public class CombatSettingsParser : BaseSettingsParser<CombatConfigDto>
    {
        public CombatSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(CombatConfigDto config, ParserContext context)
        {
            {
                // The name is the key; Add throws on duplicate skill type names.
                var skillTypes = new Dictionary<string, SkillType>();
                var mapper = new SkillTypeMapper(skillTypes);
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.SkillTypes, context);
                    foreach (SkillTypeDto skillType in config.SkillTypes)
                    {
                        SkillType skillTypeDefinition = mapper.Get(skillType) as SkillType;
                        skillTypes.Add(skillTypeDefinition.name, skillTypeDefinition);
                    }
                }
                // Wrapped in DictionaryValues so the definitions expose the values.
                context.definitions.SkillTypes = new DictionaryValues<string, SkillType>(skillTypes);
                context.mappers.Pop();
            }

            {
                var modifierTypes = new Dictionary<string, ModifierType>();
                var mapper = new ModifierTypeMapper(modifierTypes);
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.ModifierTypes, context);
                    foreach (ModifierTypeDto modifierType in config.ModifierTypes)
                    {
                        ModifierType modifierTypeDefinition = mapper.Get(modifierType) as ModifierType;
                        modifierTypes.Add(modifierTypeDefinition.name, modifierTypeDefinition);
                    }
                }
                context.definitions.ModifierTypes = new DictionaryValues<string, ModifierType>(modifierTypes);
                context.mappers.Pop();
            }

            // Built early but added to the settings only at the end, after all mapping succeeds.
            CombatViewSettings viewSettings = new CombatViewSettings(
                config.Casting.DistanceBetweenImpacts, config.Casting.MinTimeBetweenImpacts, config.Casting.MaxTimeBetweenImpacts);

            // data
            {

                var units = new List<UnitDefinition>();

                var unitMapper = new UnitDefinitionMapper(units);

                // units
                context.mappers.Push(unitMapper);
                {
                    yield return unitMapper.MapList(config.Units, context);
                    foreach (UnitDefinitionDto unit in config.Units)
                    {
                        var unitDefinition = unitMapper.Get(unit) as UnitDefinition;
                        units.Add(unitDefinition);
                    }
                }

                context.mappers.Pop();

                // skills
                var skills = new List<SpellDefinition>();

                var skillMapper = new SpellDefinitionMapper(skills);

                context.mappers.Push(skillMapper);
                {
                    yield return skillMapper.MapList(config.Skills, context);
                    foreach (SpellDefinitionDto skill in config.Skills)
                    {
                        var skillDefinition = skillMapper.Get(skill) as SpellDefinition;
                        skills.Add(skillDefinition);
                    }
                }
                context.mappers.Pop();

                // equipment
                var equipments = new List<EquipmentDefinition>();

                var equipmentMapper = new EquipmentDefinitionMapper(equipments);

                context.mappers.Push(equipmentMapper);
                {
                    yield return equipmentMapper.MapList(config.Equipments, context);
                    foreach (EquipmentDefinitionDto equipment in config.Equipments)
                    {
                        var equipmentDefinition = equipmentMapper.Get(equipment) as EquipmentDefinition;
                        equipments.Add(equipmentDefinition);
                    }
                }

                context.mappers.Pop();

                // weather
                var weather = new List<WeatherDefinition>();

                // Depends on ItemSettings already being present in context.settings, so the item
                // settings must be parsed before combat.
                var weatherMapper = new WeatherDefinitionMapper(weather, context.settings.Get<ItemSettings>());

                context.mappers.Push(weatherMapper);
                {
                    yield return weatherMapper.MapList(config.Weather, context);
                    foreach (WeatherDefinitionDto weat in config.Weather)
                    {
                        var weatherDefinition = weatherMapper.Get(weat) as WeatherDefinition;
                        weather.Add(weatherDefinition);
                    }
                }

                context.mappers.Pop();
            }

            // random units

            {
                // Groups units by rarity and then by tag, so a random pick can filter on both. A
                // unit with several tags appears in several lists.
                var randomUnits = new Dictionary<RarityCategory, RandomUnitDefinition>();

                // Reads context.definitions.Units, which is expected to hold the units mapped
                // above.
                foreach (UnitDefinition unit in context.definitions.Units)
                {
                    ItemDefinition itemDefinition = context.settings.Get<ItemSettings>().GetItemDefinition(unit.UnitItemCode);
                    // Requires every unit's item definition to be a RarityDefinition and an
                    // ITaggable; otherwise the casts yield null and the member access throws.
                    RarityDefinition rarityDefinition = itemDefinition as RarityDefinition;

                    RandomUnitDefinition randomUnit;

                    // The first unit of each rarity creates that rarity's bucket.
                    if (!randomUnits.TryGetValue(rarityDefinition.RarityCategory, out randomUnit))
                    {
                        randomUnit = new RandomUnitDefinition();
                        randomUnit.RarityCategory = rarityDefinition.RarityCategory;
                        randomUnits[rarityDefinition.RarityCategory] = randomUnit;
                    }

                    ITaggable unitTaggable = itemDefinition as ITaggable;

                    foreach (string tag in unitTaggable.Tags)
                    {
                        if (!randomUnit.ListByTag.ContainsKey(tag))
                        {
                            var list = new List<UnitDefinition>();
                            randomUnit.ListByTag[tag] = list;
                        }

                        randomUnit.ListByTag[tag].Add(unit);
                    }

                }

                context.definitions.RandomUnits = new DictionaryValues<RarityCategory, RandomUnitDefinition>(randomUnits);

            }

            {
                var rules = new Dictionary<string, CombatRulesDefinition>();
                var mapper = new CombatRulesDefinitionMapper(rules);
                context.mappers.Push(mapper);
                {
                    yield return mapper.MapList(config.Rules, context);
                    foreach (CombatRulesDto rule in config.Rules)
                    {
                        CombatRulesDefinition ruleDefinition = mapper.Get(rule) as CombatRulesDefinition;
                        // Keyed by Name; Add throws on a duplicate rule name.
                        rules.Add(ruleDefinition.Name, ruleDefinition);
                    }
                }
                context.mappers.Pop();
                List<CombatRulesDefinition> combatCaps = new List<CombatRulesDefinition>();
                foreach (CombatRulesDefinition combatRulesDefinition in rules.Values)
                {
                    combatCaps.Add(combatRulesDefinition);
                }
                // Sorted by UnitsMax ascending. For example, caps of 5, 3 and 8 end up ordered 3,
                // 5, 8.
                combatCaps.Sort(
                    delegate(CombatRulesDefinition X, CombatRulesDefinition Y) { return X.UnitsMax.CompareTo(Y.UnitsMax); });
                context.definitions.CombatRuleCaps = combatCaps;
            }

            context.settings.Add(viewSettings);
        }
    }
}
