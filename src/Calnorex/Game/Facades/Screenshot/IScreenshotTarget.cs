using UnityEngine;

namespace Calnorex.Game.Facades.Screenshot
{
    /// <summary>
    /// A screen whose picture the player can take and share: it hides what should not show before
    /// the picture, gets the picture, and hears how the sharing ended.
    /// </summary>
    public interface IScreenshotTarget
    {
        void PrepareForScreenshot();

        void ScreenshotCompleted(Texture2D screenshot);

        void OnSharingCompleted(bool success);
    }
}
