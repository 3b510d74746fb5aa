namespace Calnorex.Commons.Popups
{
    /// <summary>
    /// How a popup is shown when others are open.
    /// </summary>
    public enum PopupShowOption
    {
        ///<summary>
        /// Will queue the popup if any other is open.
        ///</summary>
        Queued,

        ///<summary>
        /// Will show the popup on top of any other opened, but keeping the darken background effect.
        ///</summary>
        OnTop,

        ///<summary>
        /// Will show the popup over any other (no background overlay effect).
        ///</summary>
        Over
    }
}
