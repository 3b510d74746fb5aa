namespace Calnorex.Game.Models.Popups
{
    /// <summary>
    /// What the player answered to the rating popup, kept in the RATE_LIKE counter.
    /// </summary>
    public enum RateApplicationStates
    {
        NotAnswered = 0,
        Liked = 1
    }
}
