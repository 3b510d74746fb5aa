/// <summary>
/// How a card of a stockable item is shown; the name is the part of its view that shows.
/// </summary>
public enum StockableCardMode
{
    Info,
    Locked,
    Producing,
    Buy,
    Use,
    Forbidden,
    Storage
}
