/*
 * XML shape of a task reference that carries only an id-ref string attribute, exposed as Id.
 */
using System.Xml.Serialization;

namespace Calnorex.Game.Settings.Parsers.Dtos.Character
{
    [XmlInclude(typeof(CharacterTaskRefDefinitionDto))]
    public class CharacterTaskRefDefinitionDto
    {
        [XmlAttribute(AttributeName = "id-ref", Type = typeof(string))]
        public string Id { get; set; }
    }
}
