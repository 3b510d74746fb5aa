/// <summary>
/// The buttons a confirmation popup shows.
/// </summary>
public enum ConfirmationLayout
{
    /// <summary>
    /// Only the confirm button.
    /// </summary>
    OneButton,

    /// <summary>
    /// Confirm and cancel.
    /// </summary>
    TwoButtons
}
