/// <summary>
/// A building placed in the town from the start, waiting to be bought: it can show how it will
/// look.
/// </summary>
public interface IPreplacedController
{
    void ShowFakeView();

    void HideFakeView();
}
