/*
 * Reads each notification entry of the configuration into a NotificationDefinition and registers
 * them all as one NotificationSettings in the context's settings model.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Notifications.Definitions;
using Calnorex.Commons.Settings.Notifications;
using Calnorex.Commons.Settings.Parsers.Dtos;

namespace Calnorex.Commons.Settings.Parsers
{
    /// <summary>
    /// Turns the notifications configuration into NotificationSettings.
    /// </summary>
    public class NotificationSettingsParser : BaseSettingsParser<NotificationConfigDto>
    {
        public NotificationSettingsParser(string path) : base(path)
        {
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller first advances it; that single
        /// step does all the work and then ends without yielding a value.
        /// </summary>
        protected override IEnumerator Map(NotificationConfigDto config, ParserContext context)
        {
            var definitions = new List<NotificationDefinition>();
            foreach (NotificationDefinitionDto dto in config.Notifications)
            {
                definitions.Add(new NotificationDefinition(dto.Name, dto.ClassName, dto.MaxAmount));
            }
            context.SettingsModel.AddSettings(new NotificationSettings(definitions));
            yield break;
        }
    }
}
