/*
 * Describes one counter by code and name, with an optional limit counter, an initial value, and a
 * string of allowed external operations.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Counters
{
	public class CounterDefinitionDto {

		public CounterDefinitionDto() {
			// InitialValue starts at 0 and stays 0 when "initial-value" is absent.
			InitialValue = 0;
		}

		[XmlAttribute (AttributeName="code", Type=typeof(int))]
		public int Code {
			get;
			set;
		}

		[XmlAttribute (AttributeName="name", Type=typeof(string))]
		public string Name {
			get;
			set;
		}

		/// <summary>
		/// The nullable type lets "no limit counter" be held as null rather than as a number.
		/// </summary>
		[XmlAttribute (AttributeName="max-limit-counter", Type=typeof(int?))]
		public int? MaxLimitCounter {
			get;
			set;
		}

		[XmlAttribute (AttributeName="initial-value", Type=typeof(int))]
		public int InitialValue {
			get;
			set;
		}

		[XmlAttribute (AttributeName="allowed-external-ops", Type=typeof(string))]
		public string ExternalOperations {
			get;
			set;
		}
	}
}
