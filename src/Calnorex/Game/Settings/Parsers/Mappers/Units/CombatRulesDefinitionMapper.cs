/*
 * Builds a CombatRulesDefinition from its DTO. The comma-separated forbidden tags become a
 * lower-cased set. The win and lose condition lists are both converted by ParseConditionsGroups,
 * which turns each group into a list of conditions. Each condition keeps its class name and a
 * name-to-value parameter dictionary.
 */
using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Settings.Parsers.Dtos.Combat;

namespace Calnorex.Game.Settings.Parsers.Mappers.Units {
	/// <summary>
	/// Mapper de la definicion de <see cref="CombatRulesDefinition"/>.
	/// </summary>
	public class CombatRulesDefinitionMapper : IMapper, IMapper<CombatRulesDefinition, CombatRulesDto> {
		/// <summary>
		/// Constructor
		/// </summary>
		public CombatRulesDefinitionMapper() {
		}

		/// <summary>
		/// Parsea el origen en destino.
		/// </summary>
		/// <returns>The map.</returns>
		/// <param name="source">Source.</param>
		public CombatRulesDefinition Map(CombatRulesDto source) {
			HashSet<string> forbidenTags = new HashSet<string>();
			// Null or empty text leaves the set empty rather than null. Entries are not trimmed,
			// so "a, b" yields "a" and " b".
			if( !string.IsNullOrEmpty( source.ForbidenTags ) ) {
				string[] tags = source.ForbidenTags.Split( ',' );

				foreach( string t in tags ) {
					forbidenTags.Add( t.ToLower() );
				}
			}


			return new CombatRulesDefinition( 
				source.Id,
				source.Include,
				source.MaxSquads,
				forbidenTags,
				ParseConditionsGroups( source.WinConditions ),
				ParseConditionsGroups( source.LoseConditions )
			);
		}

		/// <summary>
		/// Keeps group and condition order. An empty source gives an empty list, while a null
		/// source, Conditions or Parameters list throws in its foreach.
		/// </summary>
		private List<CombatRuleConditionGroupDefinition> ParseConditionsGroups( List<CombatRuleConditionsGroupDto> source ) {
			List<CombatRuleConditionGroupDefinition> result = new List<CombatRuleConditionGroupDefinition>();

			foreach( CombatRuleConditionsGroupDto g in source ) {
				List<CombatRuleConditionDefinition> conds = new List<CombatRuleConditionDefinition>();

				foreach( CombatRuleConditionDto c in g.Conditions ) {

					Dictionary<string,string> parameters = new Dictionary<string,string>();

					foreach( CombatRuleParamDto p in c.Parameters ) {
						// The indexer overwrites instead of throwing, so a repeated name keeps the
						// last value: x=1 then x=2 gives x=2.
						parameters[ p.Name ] = p.Value;
					}

					conds.Add( new CombatRuleConditionDefinition( c.Class, parameters ) );
				}

				result.Add( new CombatRuleConditionGroupDefinition( conds ) );
			}

			return result;
		}

	}
}
