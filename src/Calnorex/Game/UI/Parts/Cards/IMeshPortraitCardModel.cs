namespace Calnorex.Game.UI.Parts.Cards {
    /// <summary>
    /// Card model for display mesh portrait.
    /// </summary>
    public interface IMeshPortraitCardModel {
        /// <summary>
        /// Manager that renders the mesh portrait from the prefab and animator paths.
        /// </summary>
        SinglePortraitManager PortraitManager { get; }

        string PrefabPath { get; }

        string AnimatorPath { get; }

        string Animation { get; }

        /// <summary>
        /// Shown while the mesh portrait is not ready.
        /// </summary>
        string Placeholder { get; }
    }
}
