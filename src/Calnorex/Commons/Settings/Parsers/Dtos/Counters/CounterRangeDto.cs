/*
 * Describes a block of counter codes from FromCode to ToCode that share one limit counter, initial
 * value and allowed-operations string. CounterRangeMapper expands it into several
 * CounterDefinition objects.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Counters
{
	public class CounterRangeDto {

		public CounterRangeDto() {
			// The shared initial value is 0 unless "shared-initial-value" is given.
			InitialValue = 0;
		}

		[XmlAttribute (AttributeName="from-code", Type=typeof(int))]
		public int FromCode {
			get;
			set;
		}

		[XmlAttribute (AttributeName="to-code", Type=typeof(int))]
		public int ToCode {
			get;
			set;
		}

		[XmlAttribute (AttributeName="shared-max-limit-counter", Type=typeof(int?))]
		public int? MaxLimitCounter {
			get;
			set;
		}

		[XmlAttribute (AttributeName="shared-initial-value", Type=typeof(int))]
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
