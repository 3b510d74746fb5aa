/*
 * Plain holder for six optional strings, each read from the XML attribute named on its property.
 * It has no logic, and a property stays null until something sets it.
 */
using System;

using Calnorex.Commons.Xml.Attributes;

namespace Calnorex.Game.Settings.Parsers.Dtos.Combat
{
    public class CombatAnimationDto
    {
        [XmlAttribute(AttributeName="animationStart",Type=typeof(String))]
        public String AnimationStart
        {
            get;set;
        }

        [XmlAttribute(AttributeName = "animation", Type = typeof(String))]
        public String AnimationName
        {
            get;
            set;
        }


        [XmlAttribute(AttributeName="attackCategory", Type = typeof(String))]
        public String AttackCategory
        {
            get;set;
        }

        [XmlAttribute(AttributeName="defenderCategory",Type = typeof(String))]
        public String DefenderCategory
        {
            get;set;
        }

        [XmlAttribute(AttributeName = "defenderAnimation", Type = typeof(String))]
        public String DefenderAnimation
        {
            get; set;
        }

        [XmlAttribute(AttributeName="lethalDefenderAnimation", Type=typeof(String))]
        public String LethalDefenderAnimation
        {
            get; set;
        }
    }
}
