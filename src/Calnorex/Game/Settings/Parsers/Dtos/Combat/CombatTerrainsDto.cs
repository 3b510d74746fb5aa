/*
 * Top of the terrain section: integer width and height, a prefabsPath, default music and task
 * names as strings, and a noPresentationTask string. Each repeated terrain element becomes one
 * CombatTerrainDto. The defaultWalkSquadInTask, defaultWalkSquadOutTask,
 * defaultWavePresentationTask and defaultPresentBattlefieldTask attributes sit at this level,
 * while each terrain carries its own walkInTask, walkOutTask, wavePresentationTask and
 * presentBattlefieldTask. This class stores both levels and merges nothing.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
 
namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatTerrainsDto
    {
        [XmlAttribute(AttributeName = "width", Type = typeof(int))]
        public int Width { get; set; }
 
        [XmlAttribute(AttributeName = "height", Type = typeof(int))]
        public int Height { get; set; }
 
        [XmlAttribute(AttributeName = "prefabsPath", Type = typeof(string))]
        public string PrefabsPath { get; set; }
 
        /// <summary>
        /// defaultMusics is held as one string, while each terrain has its own music attribute; any
        /// splitting of this string happens outside this class.
        /// </summary>
        [XmlAttribute(AttributeName = "defaultMusics", Type = typeof(string))]
        public string DefaultMusics { get; set; }
 
        [XmlAttribute(AttributeName = "defaultWalkSquadInTask", Type = typeof(string))]
        public string DefaultWalkSquadInTask { get; set; }
 
        [XmlAttribute(AttributeName = "defaultWalkSquadOutTask", Type = typeof(string))]
        public string DefaultWalkSquadOutTask { get; set; }
 
        [XmlAttribute(AttributeName = "defaultWavePresentationTask", Type = typeof(string))]
        public string DefaultWavePresentationTask { get; set; }
 
        [XmlAttribute(AttributeName = "defaultPresentBattlefieldTask", Type = typeof(string))]
        public string DefaultPresentBattlefieldTask { get; set; }
 
        [XmlAttribute(AttributeName = "noPresentationTask", Type = typeof(string))]
        public string NoPresentationTask { get; set; }
 
        [XmlElement(ElementName = "terrain", Namespace = "http://www.game-schema.example/schema/game/combat")]
        public List<CombatTerrainDto> Terrains;
    }
}
