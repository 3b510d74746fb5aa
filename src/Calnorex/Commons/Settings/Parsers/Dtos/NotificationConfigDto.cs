/*
 * Root of a notifications config document. A config element in the notifications namespace wraps a
 * notifications element, whose notification children fill the Notifications list.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos
{
	[XmlRoot(ElementName = "config", Namespace = Namespaces.Notifications)]
	[XmlInclude(typeof(NotificationConfigDto))]
	public class NotificationConfigDto
	{
		[XmlArray(ElementName = "notifications", Namespace = Namespaces.Notifications, IsNullable = false)]
		[XmlArrayItem(ElementName = "notification", Namespace = Namespaces.Notifications)]
		public List<NotificationDefinitionDto> Notifications;
	}
}
