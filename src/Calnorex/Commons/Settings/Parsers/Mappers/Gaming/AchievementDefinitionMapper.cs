using Calnorex.Commons.Models.Gaming;
using Calnorex.Commons.Settings.Parsers.Dtos.Gaming;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Gaming
{
	/// <summary>
	/// Maps an achievement to its id on the first of its networks that the game knows.
	/// </summary>
	public class AchievementDefinitionMapper : IMapper<AchievementDefinition, AchievementDefinitionDto>
	{
		/// <summary>
		/// The achievements need nothing of the load's context.
		/// </summary>
		public AchievementDefinitionMapper (ParserContext context)
		{
		}

		/// <summary>
		/// Throws ArgumentException when no id is on a known network.
		/// </summary>
		public AchievementDefinition Map (AchievementDefinitionDto dto)
		{
			if (dto.Ids != null) {
				foreach (IdDefinitionDto id in dto.Ids) {
					GamingNetwork network = GamingNetwork.GetByName (id.Network);
					if (network != null) {
						return new AchievementDefinition (dto.GoalCode, id.Value, network);
					}
				}
			}
			throw new System.ArgumentException ("No id on a known network for the achievement of goal " + dto.GoalCode);
		}
	}
}
