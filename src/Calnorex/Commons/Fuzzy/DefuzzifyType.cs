namespace Calnorex.Commons.Fuzzy
{
    /// <summary>
    /// Ways to reduce a fuzzy result to a single crisp number.
    /// </summary>
    public enum DefuzzifyType
    {
        /// <summary>
        /// Returns the y-location of the centroid of the membership function previously stated in the set.
        /// </summary>
        Centroid,

        /// <summary>
        /// Returns the weighted average of the maximum of each membership function previously stated in the set.
        /// </summary>
        MaxAv,
    }
}
