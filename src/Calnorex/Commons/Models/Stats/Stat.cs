#region

using Calnorex.Commons.Models.Stats.Definitions;

#endregion

namespace Calnorex.Commons.Models.Stats
{
    /// <summary>
    /// A stat as read (Initial) and as changed since (Delta); Apply makes the changes the new
    /// starting value.
    /// </summary>
    public abstract class Stat : IStat
    {
        protected Stat(IStatDefinition definition, int value)
        {
            Definition = definition;
            Initial = value;
        }

        public IStatDefinition Definition { get; private set; }

        public IStatUnit Unit
        {
            get { return Definition.Unit; }
        }

        public int Initial { get; private set; }

        public virtual int Value
        {
            get { return Initial + Delta; }
        }

        public int Delta { get; private set; }

        /// <summary>
        /// Back to zero, as a change to apply.
        /// </summary>
        public void Reset()
        {
            Delta = -Initial;
        }

        public virtual bool CanAdd(int value)
        {
            return value >= 0;
        }

        public void Add(int value)
        {
            Delta += value;
        }

        public virtual bool CanSubstract(int value)
        {
            return value >= 0 && Value >= value;
        }

        public void Substract(int value)
        {
            Delta -= value;
        }

        public virtual void Apply()
        {
            Initial = Value;
            Delta = 0;
        }

        public bool HasChanges()
        {
            return Delta != 0;
        }
    }
}
