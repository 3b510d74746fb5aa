/*
 * Maps a deserialized view configuration into view settings and adds them to the settings model.
 * Stats and view types each go into a dictionary keyed by name, and views go into one keyed by
 * code. Types are mapped before views because the view mapper receives the type dictionary.
 * Yielding after each entry spreads the work over several iterations of the caller.
 */
namespace Calnorex.Commons.Settings.Parsers
{
    using System.Collections;
    using System.Collections.Generic;
    using Calnorex.Commons.Models.Views.Definitions;
    using Calnorex.Commons.Settings.Parsers.Dtos.Views;
    using Calnorex.Commons.Settings.Parsers.Mappers;
    using Calnorex.Commons.Settings.Parsers.Mappers.Views;
    using Calnorex.Commons.Settings.Views;

    public class ViewSettingsParser : BaseSettingsParser<ViewConfigDto>
    {
        public ViewSettingsParser(string path)
            : base(path)
        {
        }

        protected override IEnumerator Map(ViewConfigDto config, ParserContext context)
        {
            var statMapper = new ViewStatDefinitionMapper();
            var stats = new Dictionary<string, ViewStatDefinition>();

            foreach (var stat in config.Stats)
            {
                // A duplicate stat name throws here. Duplicate type names and view codes also
                // throw.
                stats.Add(stat.Name, statMapper.Map(stat));
                yield return null;
            }

            var typeMapper = new ViewTypeDefinitionMapper();
            var viewTypes = new Dictionary<string, ViewTypeDefinition>();
            foreach (var type in config.Types)
            {
                viewTypes.Add(type.Name, typeMapper.Map(type));
                yield return null;
            }
            var viewMapper = MapperFactory.Get<ViewDefinitionMapper>();
            var viewDefinitions = new Dictionary<int, ViewDefinition>();
            foreach (var view in config.Views)
            {
                // Views rejected by MustInclude are skipped without a yield; subclasses can
                // override the filter, which accepts every view here.
                if(MustInclude(view))
                {
                    var def = viewMapper.Map(view, viewTypes);
                    // Views are keyed by the Code of the mapped definition, not by a field of the
                    // DTO.
                    viewDefinitions.Add(def.Code, def);
                    yield return null;
                }
            }
            var settings = CreateSettings(viewDefinitions, stats);
            context.SettingsModel.AddSettings(settings);
        }

        protected virtual bool MustInclude(ViewDefinitionDto view)
        {
            return true;
        }

        /// <summary>
        /// Subclasses can return a different ISettings built from the same two dictionaries.
        /// </summary>
        protected virtual ISettings CreateSettings(Dictionary<int, ViewDefinition> views, Dictionary<string, ViewStatDefinition> stats)
        {
            return new ViewSettings(views, stats);
        }
    }
}
