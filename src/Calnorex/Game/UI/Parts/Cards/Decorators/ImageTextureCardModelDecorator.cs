namespace Calnorex.Game.UI.Parts.Cards.Decorators
{
    /// <summary>
    /// The texture of a card: the icon of the card's item, in its view type's textures.
    /// </summary>
    public class ImageTextureCardModelDecorator : IImageTextureCardModel
    {
        private readonly StockableCardModel model;

        public ImageTextureCardModelDecorator(StockableCardModel model)
        {
            this.model = model;
        }

        public string TexturePath
        {
            get { return model.ViewDefinition.GetPrefabPath() + "Textures/" + model.IconName; }
        }
    }
}
