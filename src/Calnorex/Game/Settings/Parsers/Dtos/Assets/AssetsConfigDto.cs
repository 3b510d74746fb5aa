/*
 * Declares the assets config document: a root config element in the assets namespace holding an
 * assets list of asset entries. Each entry has an optional item code, level and instance count,
 * plus a prefab path string.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Assets
{
    public class AssetDefinitionDto
    {
        public AssetDefinitionDto()
        {
        }

        /// <summary>
        /// The numeric attributes are nullable, so an entry can leave any of them unset, which is
        /// distinct from zero.
        /// </summary>
        [XmlAttribute(AttributeName="itemCode", Type=typeof(int?))]
        public int? ItemCode { get; set; }

        [XmlAttribute(AttributeName="level", Type=typeof(int?))]
        public int? Level { get; set; }

        [XmlAttribute(AttributeName="prefabPath", Type=typeof(string))]
        public string PrefabPath { get; set; }

        [XmlAttribute(AttributeName="instances", Type=typeof(int?))]
        public int? Instances { get; set; }
    }

    [XmlRoot(ElementName="config", Namespace="http://www.calnorex.com/schema/game/assets")]
    [XmlInclude(typeof(AssetsConfigDto))]
    public class AssetsConfigDto
    {
        [XmlArrayItem(ElementName="asset", Namespace="http://www.calnorex.com/schema/game/assets")]
        [XmlArray(ElementName="assets", Namespace="http://www.calnorex.com/schema/game/assets", IsNullable=false)]
        public List<AssetDefinitionDto> Assets;
    }
}
