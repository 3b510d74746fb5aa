/*
 * Lets a stockable card model serve as an image portrait model; each property reads through to the
 * wrapped model on access, the atlas being the model's icon atlas, and NameReplace calls
 * GetNameReplace anew each time it is read.
 */
using System.Collections.Generic;

namespace Calnorex.Game.UI.Parts.Cards.Decorators
{
    /// <summary>
    /// The image portrait of a card: the icon of the card's item.
    /// </summary>
    public class ImagePortraitCardModelDecorator : IImagePortraitCardModel
    {
        private readonly StockableCardModel model;

        public ImagePortraitCardModelDecorator(StockableCardModel model)
        {
            this.model = model;
        }

        public string PortraitImageName
        {
            get { return model.PortraitImageName; }
        }

        public string PortraitAtlasName
        {
            get { return model.IconAtlas; }
        }

        public bool Locked
        {
            get { return model.Locked; }
        }

        public Dictionary<string, string> NameReplace
        {
            get { return model.GetNameReplace(); }
        }
    }
}
