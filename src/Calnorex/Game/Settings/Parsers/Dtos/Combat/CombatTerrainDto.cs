/*
 * Describes one terrain entry from XML attributes plus one nested waves element. The continent,
 * terrain and mission codes are int?, so any of them may be unset, and reading Value on an unset
 * one throws; consumers check HasValue first. The remaining attributes are strings naming a
 * prefab, an objective, a center node, tasks for walking in and out, wave and battlefield
 * presentation, pre-victory and victory, plus music and several sounds. None of them is parsed or
 * checked here.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatTerrainDto
    {
        [XmlAttribute(AttributeName = "continentCode", Type = typeof(int?))]
        public int? ContinentCode { get; set; }
 
        [XmlAttribute(AttributeName = "terrainCode", Type = typeof(int?))]
        public int? TerrainCode { get; set; }
 
        [XmlAttribute(AttributeName = "missionCode", Type = typeof(int?))]
        public int? MissionCode { get; set; }
 
        /// <summary>
        /// missionType is a string while missionCode is an int?, and this class reads the two
        /// independently without checking one against the other.
        /// </summary>
        [XmlAttribute(AttributeName = "missionType", Type = typeof(string))]
        public string MissionType { get; set; }
 
        [XmlAttribute(AttributeName = "prefab", Type = typeof(String))]
        public string Prefab { get; set; }
 
        [XmlAttribute(AttributeName = "objective", Type = typeof(String))]
        public string Objective { get; set; }
 
        [XmlAttribute(AttributeName = "centerNode", Type = typeof(String))]
        public string CenterNode { get; set; }
 
        /// <summary>
        /// PresentBattlefield is bool?, so it has three states: true, false and not given. How to
        /// treat the unset case is left to the code that reads this object.
        /// </summary>
        [XmlAttribute(AttributeName = "presentBattlefield", Type = typeof(bool?))]
        public bool? PresentBattlefield { get; set; }
 
        [XmlAttribute(AttributeName = "walkInTask", Type = typeof(String))]
        public string WalkInTask { get; set; }
 
        [XmlAttribute(AttributeName = "walkOutTask", Type = typeof(String))]
        public string WalkOutTask { get; set; }
 
        [XmlAttribute(AttributeName = "wavePresentationTask", Type = typeof(String))]
        public string WavePresentationTask { get; set; }
 
        [XmlAttribute(AttributeName = "presentBattlefieldTask", Type = typeof(String))]
        public string PresentBattlefieldTask { get; set; }
 
        [XmlAttribute(AttributeName = "preVictoryTask", Type = typeof(String))]
        public string PreVictoryTask { get; set; }
 
        [XmlAttribute(AttributeName = "victoryTask", Type = typeof(String))]
        public string VictoryTask { get; set; }
 
        [XmlAttribute(AttributeName = "music", Type = typeof(String))]
        public string Music { get; set; }
 
        [XmlAttribute(AttributeName = "ambienceSound", Type = typeof(string))]
        public string AmbienceSound { get; set; }
 
        [XmlAttribute(AttributeName = "victorySound", Type = typeof(string))]
        public string VictorySound { get; set; }
 
        [XmlAttribute(AttributeName = "defeatSound", Type = typeof(string))]
        public string DefeatSound { get; set; }
 
        [XmlAttribute(AttributeName = "criticalHitSound", Type = typeof(string))]
        public string CriticalHitSound { get; set; }
 
        [XmlAttribute(AttributeName = "hitSound", Type = typeof(string))]
        public string HitSound { get; set; }
 
        /// <summary>
        /// The element is declared with Type CombatTerrainWavesDto, the type of the field.
        /// </summary>
        [XmlElement(ElementName = "waves", Type = typeof(CombatTerrainWavesDto))]
        public CombatTerrainWavesDto Waves;
    }
}
