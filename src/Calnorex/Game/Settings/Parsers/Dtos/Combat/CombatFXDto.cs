/*
 * Holds a unit code and a prefab path read from XML attributes. UnitCode is nullable, so a missing
 * code can stay null.
 */
using System;

using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatFXDto
    {
        [XmlAttribute(AttributeName="unitCode", Type=typeof(Nullable<int>))]
        public Nullable<int> UnitCode
        {
            get;set;
        }
        
        [XmlAttribute(AttributeName="prefabPath", Type=typeof(String))]
        public String PrefabPath
        {
            get;set;
        }
    }
}
