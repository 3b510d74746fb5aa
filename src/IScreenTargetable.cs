using UnityEngine;

/// <summary>
/// Something the player can be pointed at on the screen.
/// </summary>
public interface IScreenTargetable
{
    /// <summary>
    /// The screen point of the target, moved by offset in the world first.
    /// </summary>
    Vector2 GetScreenPosition(Vector3 offset);
}
