/*
 * Integer stat with initial, current and delta values, a reset, and CanAdd and CanSubstract checks
 * beside Add and Substract.
 */
using Calnorex.Commons.Models.Stats.Definitions;

namespace Calnorex.Commons.Models.Stats
{
    public interface IStat : ILifecycle
    {
        IStatDefinition Definition { get; }
        int Initial { get; }
        int Value { get; }
        int Delta { get; }

        void Reset();
        bool CanAdd(int value);
        void Add(int value);
        bool CanSubstract(int value);
        void Substract(int value);
    }
}
