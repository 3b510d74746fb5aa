namespace Calnorex.Commons.Events.Interaction
{
    /// <summary>
    /// The values of an interactive's SwipeType: a static one takes no swipes.
    /// </summary>
    public static class InteractionSwipeType
    {
        public const int Static = 0;
    }
}
