using UnityEngine;

/// <summary>
/// The camera of a world: the camera itself, its zoom and whether input moves it.
/// </summary>
public interface ICameraController
{
    /// <summary>
    /// While kinematic the camera only moves when the code moves it, not on input.
    /// </summary>
    bool IsKinematic { get; set; }

    float MinZoom { get; set; }

    float MaxZoom { get; set; }

    Camera GetCamera();

    Vector3 GetScreenPosition(Vector3 worldPos);

    /// <summary>
    /// The zoom as a ratio from 0 to 1.
    /// </summary>
    float GetCurrentLinearZoom();
}
