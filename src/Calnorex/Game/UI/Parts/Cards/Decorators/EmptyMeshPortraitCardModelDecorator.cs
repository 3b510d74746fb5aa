namespace Calnorex.Game.UI.Parts.Cards.Decorators
{
    /// <summary>
    /// The mesh portrait of an empty slot: a stage with nothing on it.
    /// </summary>
    public class EmptyMeshPortraitCardModelDecorator
    {
        private readonly EmptyPortraitModel model;

        public EmptyMeshPortraitCardModelDecorator(EmptyPortraitModel model)
        {
            this.model = model;
        }

        public SinglePortraitManager PortraitManager
        {
            get { return model.PortraitManager; }
        }
    }
}
