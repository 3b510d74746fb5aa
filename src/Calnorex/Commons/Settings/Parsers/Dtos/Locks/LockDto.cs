/*
 * A lock that is itself a multiple unlock condition, with its own id, an id reference and an
 * optional buyable element.
 */
using Calnorex.Commons.Settings.Parsers.Dtos.Commerce;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class LockDto : MultipleUnlockConditionDto
    {
        /// <summary>
        /// Id starts at -1 unless it is set.
        /// </summary>
        public LockDto()
        {
            Id = -1;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so new LockDto(7) ends with Id -1 and
        /// IdRef 7.
        /// </summary>
        public LockDto(int idRef)
            : this()
        {
            IdRef = idRef;
        }

        [XmlAttribute(AttributeName = "id", Type = typeof(int))]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "id-ref", Type = typeof(int))]
        public int IdRef { get; set; }

        [XmlElement(ElementName = "buyable", Namespace = "http://www.game-studio.example/schema/game/commerce")]
        public BuyableDto Buyable { get; set; }
    }
}
