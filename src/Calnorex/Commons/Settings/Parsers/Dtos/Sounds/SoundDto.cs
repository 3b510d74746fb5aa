/*
 * Data object for one sound entry read from XML attributes; name, id and type are strings, and
 * every other setting is nullable, so an absent attribute can stay null rather than turning into
 * zero or false.
 */
using System;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Sounds
{
	public class SoundDto
	{
		public SoundDto()
		{
		}

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name {
            get; set;
        }

		[XmlAttribute(AttributeName = "id", Type = typeof(String))]
		public String Id {
			get; set;
		}
		
		/// <summary>
		/// Loop, Repeat and AdjustSpeed use Nullable types so a consumer can tell a missing
		/// attribute from an explicit false or 0.
		/// </summary>
		[XmlAttribute(AttributeName = "loop", Type = typeof(Nullable<Boolean>))]
		public Nullable<Boolean> Loop {
			get; set;
		}
		
		[XmlAttribute(AttributeName = "repeat", Type = typeof(Nullable<Int32>))]
		public Nullable<Int32> Repeat {
			get; set;
		}                

		/// <summary>
		/// Fade time, pitch, delay and volume are single-precision floats, and no range is checked
		/// on them here.
		/// </summary>
		[XmlAttribute(AttributeName = "fadeTime", Type = typeof(Nullable<Single>))]
		public Nullable<Single> FadeTime {
			get; set;
		}

		[XmlAttribute(AttributeName = "pitch", Type = typeof(Nullable<Single>))]
		public Nullable<Single> Pitch {
			get; set;
		}
		
		[XmlAttribute(AttributeName = "delay", Type = typeof(Nullable<Single>))]
		public Nullable<Single> Delay {
			get; set;
		}
		
		[XmlAttribute(AttributeName = "volume", Type = typeof(Nullable<Single>))]
		public Nullable<Single> Volume {
            get; set;
        }
		
		[XmlAttribute(AttributeName = "adjustSpeed", Type = typeof(Nullable<Boolean>))]
		public Nullable<Boolean> AdjustSpeed {
			get; set;
		}

        /// <summary>
        /// The property is named SoundType while its XML attribute is named type.
        /// </summary>
        [XmlAttribute(AttributeName = "type", Type = typeof(String))]
        public String SoundType
        {
            get; set;
        }
	}
}
