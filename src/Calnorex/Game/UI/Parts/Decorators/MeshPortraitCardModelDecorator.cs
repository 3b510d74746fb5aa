using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Game.UI.Parts.Decorators
{
    /// <summary>
    /// The mesh portrait of a unit's card: its prefab and animator at the unit's level and team,
    /// the animation it plays, and the holder it stands in.
    /// </summary>
    public class MeshPortraitCardModelDecorator : IMeshPortraitCardModel
    {
        private readonly UnitCardModel model;

        public MeshPortraitCardModelDecorator(UnitCardModel model)
        {
            this.model = model;
        }

        public SinglePortraitManager PortraitManager
        {
            get { return model.PortraitManager; }
        }

        public string PrefabPath
        {
            get { return model.PrefabPath; }
        }

        public string AnimatorPath
        {
            get { return model.AnimatorPath; }
        }

        public string Animation
        {
            get { return model.PortraitAnimation; }
        }

        public string Placeholder
        {
            get { return model.HolderName; }
        }
    }
}
