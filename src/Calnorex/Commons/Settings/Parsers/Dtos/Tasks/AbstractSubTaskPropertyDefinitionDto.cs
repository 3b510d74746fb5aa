/*
 * Abstract base for sub-task properties that holds the shared name attribute;
 * SubTaskPropertyDefinitionDto adds a literal value and SubTaskRefPropertyDefinitionDto adds a
 * reference.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
    [XmlInclude(typeof(AbstractSubTaskPropertyDefinitionDto))]
    public abstract class AbstractSubTaskPropertyDefinitionDto
    {
        protected AbstractSubTaskPropertyDefinitionDto()
        {
        }

        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name
        {
            get; set;
        }
    }
}
