using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers.Mappers.Items
{
	/// <summary>
	/// Maps "taggable": the tags, separated by commas.
	/// </summary>
	public class TaggableMapper : IMapper<Taggable, TaggableDto>
	{
		public Taggable Map (TaggableDto dto)
		{
			return new Taggable (CsvHelper.GetStrings (dto.Tags));
		}
	}
}
