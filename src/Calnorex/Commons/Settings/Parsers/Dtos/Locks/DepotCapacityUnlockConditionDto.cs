/*
 * Item unlock condition about depot capacity. It adds a capacity type, an optional content code, a
 * quantity, an operator and an optional function to the target fields from ItemUnlockConditionDto.
 */
using Calnorex.Commons.Matchers.Operators;
using Calnorex.Commons.Settings.Parsers.Dtos.Functions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class DepotCapacityUnlockConditionDto : ItemUnlockConditionDto
    {
        /// <summary>
        /// The base constructor runs first and sets GridCode to 1 and Quantification to the name of
        /// Quantification.All; this constructor then sets Quantity to 1 and the Lt operator string.
        /// So a new instance starts with GridCode 1, Quantity 1 and operator Lt.
        /// </summary>
        public DepotCapacityUnlockConditionDto()
        {
            Quantity = 1;
            Operator = System.Convert.ToString(OperatorType.Lt);
        }

        [XmlAttribute(AttributeName = "type", Type = typeof(string))]
        public string CapacityType { get; set; }

        /// <summary>
        /// Nullable, so a missing code stays null rather than 0.
        /// </summary>
        [XmlAttribute(AttributeName = "code", Type = typeof(int?))]
        public int? ContentCode { get; set; }

        [XmlAttribute(AttributeName = "quantity", Type = typeof(int))]
        public int Quantity { get; set; }

        [XmlElement(ElementName = "function", Namespace = "http://www.game-studio.example/schema/game/function")]
        public FunctionDto Function { get; set; }

        [XmlAttribute(AttributeName = "operator", Type = typeof(string))]
        public string Operator { get; set; }
    }
}
