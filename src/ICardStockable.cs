using Calnorex.Commons.UI.Parts;

/// <summary>
/// A card of an item that can be stocked (a unit, a spell): its code, and the model its view's
/// parts are filled from.
/// </summary>
public interface ICardStockable : ICard
{
    int ItemCode { get; }

    IUIPartModel Model { get; }
}
