using UnityEngine;

/// <summary>
/// The HUD of a world, as the world switcher and the popups reach it.
/// </summary>
public interface IHUDController
{
    void Show();

    void Hide();

    bool IsVisible();

    GameObject GetGameObject();

    /// <summary>
    /// Whether the HUD shows a counter for the stat or stock of that name.
    /// </summary>
    bool HasHudCurrency(string name);

    /// <summary>
    /// Where the counter of that name is on screen, for what flies to it.
    /// </summary>
    Vector3 GetStatUnitPosition(string name);

    Vector3 GetCenterPosition();
}
