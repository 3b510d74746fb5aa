/// <summary>
/// The view of a list popup's row.
/// </summary>
public interface ISlotView
{
    void SetData(IGenericSlot slot);
}
