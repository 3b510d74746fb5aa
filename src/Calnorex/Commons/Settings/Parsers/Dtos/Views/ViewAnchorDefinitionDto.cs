/*
 * Binds a view anchor's bone, anchorName and localPosition attributes as raw strings;
 * localPosition stays text and is not parsed into a vector here.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	public class ViewAnchorDefinitionDto
	{
		[XmlAttribute(AttributeName = "bone", Type = typeof(string))]
		public string Bone
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "anchorName", Type = typeof(string))]
		public string AnchorName {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "localPosition", Type = typeof(string))]
		public string LocalPosition {
			get;
			set;
		}
	}
}
