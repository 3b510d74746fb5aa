namespace Calnorex.Commons.Models.Capabilities.Stocks
{
    /// <summary>
    /// Kept in the player's stock, in the named storage, taking Weight of its room.
    /// </summary>
    public class Stockable : IStockable
    {
        public Stockable(string storage, int weight)
        {
            Storage = storage;
            Weight = weight;
        }

        public string Name
        {
            get { return "stockable"; }
        }

        public string Storage { get; private set; }

        public int Weight { get; private set; }
    }
}
