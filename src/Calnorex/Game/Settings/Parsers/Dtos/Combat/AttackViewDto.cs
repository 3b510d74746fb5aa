/*
 * Holds how one attack is shown: its name, task, icon, special and sound id strings, an optional
 * look-at-target flag and an optional distance modifier. It also carries a nullable list of status
 * views from the combat schema.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class AttackViewDto
    {

        [XmlAttribute(AttributeName="name", Type=typeof(string))]
        public string Name { get; set; }

        [XmlAttribute(AttributeName="task", Type=typeof(string))]
        public string Task { get; set; }

        [XmlAttribute(AttributeName="icon", Type=typeof(string))]
        public string Icon { get; set; }

        /// <summary>
        /// LookAtTarget and DistanceMod are nullable, so an attack view can leave them unset rather
        /// than false or zero.
        /// </summary>
        [XmlAttribute(AttributeName="lookAtTarget", Type=typeof(bool?))]
        public bool? LookAtTarget { get; set; }

        [XmlAttribute(AttributeName="special", Type=typeof(string))]
        public string Special { get; set; }

        [XmlAttribute(AttributeName="soundId", Type=typeof(string))]
        public string SoundId { get; set; }

        [XmlAttribute(AttributeName="distanceMod", Type=typeof(float?))]
        public float? DistanceMod { get; set; }

        /// <summary>
        /// Status views are declared IsNullable=true, matching the lists in AttackDto.
        /// </summary>
        [XmlArray(ElementName="statuses", Namespace="http://www.calnorex.com/schema/game/combat", IsNullable=true)]
        [XmlArrayItem(ElementName="status", Namespace="http://www.calnorex.com/schema/game/combat")]
        public List<StatusViewDto> Statuses;
    }
}
