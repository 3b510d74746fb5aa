/*
 * Abstract base for unlock conditions that target items. It holds a storage type scope, a grid
 * code, item codes, tags and a quantification, all read from attributes prefixed with target.
 */
using Calnorex.Commons.Models.Locks.Conditions;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public abstract class ItemUnlockConditionDto : IUnlockConditionDto
    {
        /// <summary>
        /// Sets GridCode to 1 and Quantification to the Name of Quantification.All. Subclass
        /// constructors run after this one, so they see these values and can change them.
        /// </summary>
        public ItemUnlockConditionDto()
        {
            GridCode = 1;
            Quantification = Calnorex.Commons.Models.Locks.Conditions.Quantification.All.Name;
        }

        /// <summary>
        /// Scope reads the targetStorageType attribute.
        /// </summary>
        [XmlAttribute(AttributeName = "targetStorageType", Type = typeof(string))]
        public string Scope { get; set; }

        [XmlAttribute(AttributeName = "targetGridCode", Type = typeof(int))]
        public int GridCode { get; set; }

        [XmlAttribute(AttributeName = "targetItemCodes", Type = typeof(string))]
        public string ItemCodes { get; set; }

        [XmlAttribute(AttributeName = "targetTags", Type = typeof(string))]
        public string Tags { get; set; }

        [XmlAttribute(AttributeName = "targetQuantification", Type = typeof(string))]
        public string Quantification { get; set; }
    }
}
