namespace Calnorex.Game.UI.Parts.Cards
{
    /// <summary>
    /// Card model for display image texture.
    /// </summary>
    public interface IImageTextureCardModel
    {
        /// <summary>
        /// Path of the texture the card displays.
        /// </summary>
        string TexturePath { get; }
    }
}
