namespace Calnorex.Commons.Popups
{
    /// <summary>
    /// The layer a popup is drawn on.
    /// </summary>
    public enum PopupLayerType
    {
        ///<summary>
        /// A flat popup of the 2D interface.
        ///</summary>
        UI_2D,

        ///<summary>
        /// A popup that shows 3D views, such as units or buildings.
        ///</summary>
        UI_3D,

        ///<summary>
        /// An error, drawn above every other popup.
        ///</summary>
        Error
    }
}
