/*
 * Contract for a combat event that exposes only a readable name.
 */
namespace Calnorex.Game.Models.Combat.Events
{
    public interface ICombatEvent
    {
        string Name { get; }
    }
}
