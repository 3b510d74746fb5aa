namespace Calnorex.Commons.Models.Flags
{
    /// <summary>
    /// A set of flags packed into a long, so it holds at most 64 distinct flag numbers.
    /// </summary>
    public interface IFlagSet
    {
        /// <summary>
        /// Current flags value.
        /// </summary>
        long Value { get; }

        /// <summary>
        /// Determines if any of the flags is activated.
        /// </summary>
        bool IsSet(params IFlag[] flags);

        /// <summary>
        /// Sets flags into current interest list.
        /// </summary>
        void Set(params IFlag[] flags);

        /// <summary>
        /// Removes flags from current interest list.
        /// </summary>
        void Clear(params IFlag[] flags);

        /// <summary>
        /// Toggles flags on/off of current interest list.
        /// </summary>
        void Toggle(params IFlag[] flags);
    }
}
