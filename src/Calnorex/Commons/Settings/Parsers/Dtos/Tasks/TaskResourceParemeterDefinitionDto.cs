/*
 * Holds one string attribute, value, for a task resource parameter, kept as raw text with no
 * conversion.
 */
using System;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
    /**
     * This class represents a task resource parameter.
     */
    [XmlInclude(typeof(TaskResourceParemeterDefinitionDto))]
    public class TaskResourceParemeterDefinitionDto
    {
        [XmlAttribute(AttributeName = "value", Type = typeof(string))]
        public string Value
        {
            get;
            set;
        }
    }
}
