namespace Calnorex.Game.UI.Parts.Cards {
    /// <summary>
    /// Interface for unit element.
    /// </summary>
    public interface IUnitElementModel {

        /// <summary>
        /// Gets the icon of the element.
        /// </summary>
        /// <value>The element icon.</value>
        string ElementIcon { get; }
    }
}
