/*
 * Builds a UnitViewDefinition from its DTO and fills in defaults for the optional fields. Tasks,
 * sounds and link go through their own mappers from MapperFactory. Each stats entry goes through
 * CombatStatsViewMapper and is keyed by level. The relation type is taken from the caller's shared
 * dictionary when the name is already there, and is created fresh otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Utils.Reflection;
using Calnorex.Game.Models;
using Calnorex.Game.Models.Combat.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;
using Calnorex.Game.Settings.Parsers.Mappers.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {

	public class UnitViewDefinitionMapper : IMapper, IMapper<UnitViewDefinition,UnitViewDefinitionDto,Dictionary<string,CombatViewRelationTypeDefinition>>
	{
        public UnitViewDefinition Map(UnitViewDefinitionDto source, Dictionary<string,CombatViewRelationTypeDefinition> relationTypes)
		{
            // The tasks and sounds mappers return an Empty object for a missing section, but the
            // link mapper returns null, so the link passed on may be null.
            var tasksMapper = MapperFactory.Get<UnitViewTasksDefinitionMapper>();
            var tasks = tasksMapper.Map(source.Tasks);

			var soundsMapper = MapperFactory.Get<UnitViewSoundsDefinitionMapper>();
			var sounds = soundsMapper.Map(source.Sounds);

			var linkMapper = MapperFactory.Get<UnitViewLinkDefinitionMapper>();
			var link = linkMapper.Map(source.Link);

            // The string is split on bare commas without trimming, so "a, b" gives "a" and " b".
            // Repeated tags collapse in the set, and a missing or empty string leaves the set
            // empty.
            var tags = new HashSet<string>();
            if (source.Tags != null && source.Tags.Length > 0)
            {
                string[] tagList = source.Tags.Split(',');
                foreach (string t in tagList)
                    tags.Add(t);
            }

            var positionOffset = Vector3.zero;
            if (!string.IsNullOrEmpty(source.PositionOffset))
                positionOffset = ReflectionHelper.ConvertTo<Vector3>(source.PositionOffset);

            var lookAtAttacker = source.LookAtAttacker ?? true;
            // Left null, not empty, when the DTO has no stats. Add throws if two entries share the
            // same level.
            SortedDictionary<int, CombatStatsViewDefinition> stats = null;
            if (source.Stats != null && source.Stats.Count > 0)
            {
                CombatStatsViewMapper statsMapper = MapperFactory.Get<CombatStatsViewMapper>();
                stats = new SortedDictionary<int, CombatStatsViewDefinition>();
                foreach (var stat in source.Stats)
                {
                    stats.Add(stat.Level, statsMapper.Map(stat));
                }
            }

            var healthBalloonOffset = HealthBalloon.DEFAULT_OFFSET;
            if (!string.IsNullOrEmpty(source.HealthBalloonOffset))
                healthBalloonOffset = ReflectionHelper.ConvertTo<Vector3>(source.HealthBalloonOffset);

            // An empty name becomes null, and the relation type is then null too. An unknown name
            // gets a new definition that is not added to relationTypes, so units sharing an
            // unknown name get separate instances.
            string relationTypeDefinitionName = !string.IsNullOrEmpty(source.Name) ? source.Name : null;
            CombatViewRelationTypeDefinition relationTypeDefinition = 
                !string.IsNullOrEmpty(relationTypeDefinitionName) ?
                !relationTypes.ContainsKey(relationTypeDefinitionName) ? 
                    new CombatViewRelationTypeDefinition(relationTypeDefinitionName) : 
                    relationTypes[relationTypeDefinitionName] : 
                null;


            // Missing flags default to false here and the FX scale to 1, while LookAtAttacker
            // defaults to true above. Scale and Speed pass through with no default.
            bool useSquadViewPos = source.UseSquadViewPos != null && source.UseSquadViewPos.Value;
			float overheadFXScale = source.OverheadFXScale == null ? 1 : source.OverheadFXScale.Value;
            
			return new UnitViewDefinition(
                source.Code,
                source.OriginalCode,
                relationTypeDefinitionName,
				tasks,
				sounds,
				link,
				relationTypeDefinition, 
				tags,
				source.Scale,
                positionOffset,
                source.Speed,
                lookAtAttacker,
                stats,
                healthBalloonOffset,
                useSquadViewPos,
				overheadFXScale);
		}
	}
}
