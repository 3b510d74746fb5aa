/*
 * Describes one view of the view configuration. It holds a numeric code and a name; animator,
 * holder, controller and type names; height, size, level and tag values; prefab, atlas, icon,
 * texture and upgradeFx asset names; and enterable and broken flags, all as attributes. It also
 * takes repeated anchor and prefab child elements.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Views
{
	public class ViewDefinitionDto
	{
		[XmlAttribute(AttributeName = "code", Type = typeof(int))]
		public int Code {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "name", Type = typeof(string))]
		public string Name
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "animatorName", Type = typeof(string))]
		public string AnimatorName
		{
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "holderName", Type = typeof(string))]
		public string HolderName
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "type", Type = typeof(string))]
		public string Type
		{
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "height", Type = typeof(int))]
		public int Height
		{
			get;
			set;
		}

		/// <summary>
		/// Size is kept as a string while Height and Level are integers, so any parsing of size
		/// happens outside this class.
		/// </summary>
		[XmlAttribute(AttributeName = "size", Type = typeof(string))]
		public string Size {
			get;
			set;
		}

		[XmlAttribute(AttributeName = "upgradeFx", Type = typeof(string))]
		public string UpgradeFx
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "prefab", Type = typeof(string))]
		public string Prefab
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "atlas", Type = typeof(string))]
		public string Atlas
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "icon", Type = typeof(string))]
		public string Icon
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "texture", Type = typeof(string))]
		public string Texture
		{
			get;
			set;
		}

		[XmlAttribute(AttributeName = "controller", Type = typeof(string))]
		public string Controller
		{
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "enterable", Type = typeof(bool))]
		public bool Enterable
		{
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "level", Type = typeof(int))]
		public int Level
		{
			get;
			set;
		}
		
		[XmlAttribute(AttributeName = "tags", Type = typeof(string))]
		public string Tags
		{
			get;
			set;
		}
		
		/// <summary>
		/// Bound to the XML attribute "broken"; only the property name carries the Is prefix.
		/// </summary>
		[XmlAttribute(AttributeName = "broken", Type = typeof(bool))]
		public bool IsBroken
		{
			get;
			set;
		}

		/// <summary>
		/// Repeated anchor elements sit directly under the view, with no wrapper element like the
		/// one the task parameter lists use.
		/// </summary>
		[XmlElement(ElementName = "anchor", Namespace = GameSerializer.NAMESPACE_VIEW, Type=typeof(ViewAnchorDefinitionDto))]
		public List<ViewAnchorDefinitionDto> Anchors;
		
		/// <summary>
		/// Declared as a child element named "prefab", while the Prefab property above is an
		/// attribute of the same name; each entry pairs an ItemId with its own prefab and height.
		/// </summary>
		[XmlElement(ElementName = "prefab", Namespace = GameSerializer.NAMESPACE_VIEW, Type=typeof(ViewPrefabDefinitionDto))]
		public List<ViewPrefabDefinitionDto> PrefabsById;

		/// <summary>
		/// A view with no enterable attribute is enterable, one with no prefab attribute has a
		/// null Prefab, and one with no anchors or prefabs by id has empty lists of them.
		/// </summary>
		public ViewDefinitionDto()
		{
			Prefab = null;	
			Enterable = true;
			// Starting with empty lists lets code iterate Anchors and PrefabsById without null
			// checks until something replaces them, unlike the task DTO list fields, which have no
			// initializer.
			Anchors = new List<ViewAnchorDefinitionDto>();
			PrefabsById = new List<ViewPrefabDefinitionDto>();
		}
	}
}
