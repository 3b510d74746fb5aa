namespace Calnorex.Commons.Interaction
{
    /// <summary>
    /// Hands the player's taps and swipes to the interactives of the world that the filter lets
    /// through.
    /// </summary>
    public interface IInteractionManager
    {
        void SetInteractionFilter(InteractionFilter filter);
    }
}
