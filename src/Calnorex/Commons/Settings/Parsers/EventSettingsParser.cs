/*
 * Turns a parsed event configuration into event settings. The base parser, given a file path,
 * supplies the bound EventConfigDto and a ParserContext to Map, which maps each event definition
 * and yields one settings object.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Events.Definitions;
using Calnorex.Commons.Settings.Events;
using Calnorex.Commons.Settings.Parsers.Dtos.Events;
using Calnorex.Commons.Settings.Parsers.Mappers.Events;

namespace Calnorex.Commons.Settings.Parsers
{
    public class EventSettingsParser : BaseSettingsParser<EventConfigDto>
    {
        public EventSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// As an iterator, Map does no mapping until its enumerator is advanced; the first MoveNext
        /// maps every event and yields the settings.
        /// </summary>
        protected override IEnumerator Map(EventConfigDto config, ParserContext context)
        {
            //Mapper Entities
            var eventDefinitionMapper = new EventDefinitionMapper(context);

            //Storage
            var events = new List<EventDefinition>();

            // config.Events must not be null, since foreach over a null list throws; order and any
            // duplicates are kept as they are.
            foreach (var eventDefinitionDto in config.Events)
            {
                var eventDefinition = eventDefinitionMapper.Map(eventDefinitionDto);
                events.Add(eventDefinition);
            }
            
            // One yield only: all events go into a single settings object.
            yield return CreateSettings(events);
        }

        /// <summary>
        /// Virtual so that a subclass can return another ISettings built from the same mapped list.
        /// </summary>
        protected virtual ISettings CreateSettings(List<EventDefinition> events)
        {
            return new EventSettings(events);
        }
    }
}
