namespace Calnorex.Commons.Settings.Parsers
{
    using System.Collections;
    using System.Collections.Generic;
    using Calnorex.Commons.Models.Views.Definitions;
    using Calnorex.Commons.Settings.Parsers.Dtos.Views;
    using Calnorex.Commons.Settings.Parsers.Mappers.Views;
    using Calnorex.Commons.Settings.Views;

    /// <summary>
    /// Stats are mapped first, then view types, then views. Each step needs the dictionaries built
    /// by the ones before it.
    /// </summary>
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

            foreach (var stat in config.viewStatDefinitions)
            {
                // A duplicate stat code throws here. Duplicate type codes and view codes also
                // throw.
                stats.Add(stat.code, statMapper.Map(stat));
                // Yielding once per item spreads parsing over several frames.
                yield return null;
            }

            var typeMapper = new ViewTypeDefinitionMapper();
            var viewTypes = new Dictionary<string, ViewTypeDefinition>();
            foreach (var type in config.viewTypeDefinitions)
            {
                viewTypes.Add(type.code, typeMapper.Map(type));
                yield return null;
            }
            // This needs both the type and stat dictionaries to be complete. It must run before
            // the view mapper maps any view.
            ViewDefinitionMapper.LoadBaseProperties(viewTypes, stats);

            var viewMapper = new ViewDefinitionMapper(viewTypes, stats);
            var viewDefinitions = new Dictionary<int, ViewDefinition>();
            foreach (var view in config.viewDefinitions)
            {
                if(MustInclude(view))
                {
                    var def = viewMapper.Map(view);
                    // This reads DefConfigIndex from results already in the context, so the parser
                    // that fills it has to run earlier.
                    def.ApplyDefConfigIfAny(view, context.Results.DefConfigIndex);
                    viewDefinitions.Add(def.Code, def);
                    yield return null;
                }
            }
            var settings = CreateSettings(viewDefinitions, stats);
            context.SettingsModel.AddSettings(settings);
        }

        /// <summary>
        /// Override this to filter views. Excluded views are skipped without a yield.
        /// </summary>
        protected virtual bool MustInclude(ViewDefinitionDto view)
        {
            return true;
        }

        /// <summary>
        /// Override this to supply a different ISettings built from the same dictionaries.
        /// </summary>
        protected virtual ISettings CreateSettings(Dictionary<int, ViewDefinition> views, Dictionary<string, ViewStatDefinition> stats)
        {
            return new ViewSettings(views, stats);
        }
    }
}
