/*
 * Unlock condition on device capabilities: system and graphics memory, maximum texture size,
 * processor count and processor frequency. Each value is a nullable int, so a limit that is never
 * set stays null and can be told apart from an explicit 0. This class does not state any units.
 */
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Locks
{
    public class DeviceUnlockConditionDto : IUnlockConditionDto
    {
        [XmlAttribute(AttributeName = "systemMemory", Type = typeof(int?))]
        public int? SystemMemory { get; set; }

        [XmlAttribute(AttributeName = "graphicsMemory", Type = typeof(int?))]
        public int? GraphicsMemory { get; set; }

        [XmlAttribute(AttributeName = "maxTextureSize", Type = typeof(int?))]
        public int? MaxTextureSize { get; set; }

        [XmlAttribute(AttributeName = "processorCount", Type = typeof(int?))]
        public int? ProcessorCount { get; set; }

        [XmlAttribute(AttributeName = "processorFrequency", Type = typeof(int?))]
        public int? ProcessorFrequency { get; set; }
    }
}
