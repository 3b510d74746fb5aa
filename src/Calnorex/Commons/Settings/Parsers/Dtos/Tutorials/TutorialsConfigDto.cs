/*
 * Root binding for the tutorial configuration, a config element holding a list of tutorial
 * definitions, all in the tutorial namespace.
 */
using System.Collections.Generic;
using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Commons.Settings.Parsers.Dtos.Tutorials
{
    [XmlRoot(ElementName = "config", Namespace="http://www.calnorex.com/schema/game/tutorial")]
    [XmlInclude(typeof(TutorialsConfigDto))]
    public class TutorialsConfigDto
    {
        /// <summary>
        /// The tutorials element wraps one tutorial element per entry, and each becomes a
        /// TutorialDefinitionDto in this public field.
        /// </summary>
        [XmlArray(ElementName = "tutorials",
            Namespace="http://www.calnorex.com/schema/game/tutorial",
            IsNullable = false)]
        [XmlArrayItem(ElementName="tutorial",
            Namespace="http://www.calnorex.com/schema/game/tutorial")]
        public List<TutorialDefinitionDto> Tutorials;
    }
}
