/*
 * Ship skill definition that exposes a System.Type through its Type property.
 */
using System;

namespace Calnorex.Game.Models.Ships.Definitions
{
    public interface IShipSkillDefinition
    {
        Type Type { get; }
    }
}
