using System.Collections.Generic;

namespace Calnorex.Game.UI.Parts.Cards {

    /// <summary>
    /// Card model for display image portrait.
    /// </summary>
    public interface IImagePortraitCardModel {

        /// <summary>
        /// Sprite name and atlas name of the portrait image.
        /// </summary>
        string PortraitImageName { get; }

        string PortraitAtlasName { get; }

        /// <summary>
        /// Get the locked state of the unlock.
        /// </summary>
        /// <value>The locked state value.</value>
        bool Locked { get; }

        /// <summary>
        /// Gets the name replaces of the image model.
        /// </summary>
        /// <value>The dictionary with the names of the image model replaces.</value>
        Dictionary<string, string> NameReplace { get; }
    }
}
