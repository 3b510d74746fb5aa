/// <summary>
/// A camera that flies to named interest points (a building, by its item id) and back.
/// </summary>
public interface ICameraController3D : ICameraController
{
    bool AnimatingInterestPoint { get; }

    bool ShowingInterestPoint { get; }

    void GoToInterestPoint(string key, bool isItemId, bool useOffset);

    void GoToInterestPoint(string key, float duration, bool isItemId, bool useOffset);

    /// <summary>
    /// Flies back to where the camera was before it went to the interest point.
    /// </summary>
    void LeaveInterestPoint();

    void LeaveInterestPoint(float duration);
}
