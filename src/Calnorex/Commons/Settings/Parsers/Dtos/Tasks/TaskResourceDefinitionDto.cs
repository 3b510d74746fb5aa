/*
 * Describes the named resource element of a task; each repeated property child is read into a
 * SubTaskPropertyDefinitionDto, the same type that sub-task properties use.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;
using Calnorex.Commons.Xml.Serialization.Xsd;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tasks
{
    /**
     * This class represents a taskResource.
     */
    [XmlInclude(typeof(TaskResourceDefinitionDto))]
    public class TaskResourceDefinitionDto
    {
        [XmlAttribute(AttributeName = "name", Type = typeof(string))]
        public string Name
        {
            get;
            set;
        }
        
        [XmlElement(ElementName = "property")]
        public List<SubTaskPropertyDefinitionDto> Properties ;

    }
}
