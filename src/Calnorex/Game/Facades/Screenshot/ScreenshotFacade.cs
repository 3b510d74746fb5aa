using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Facades;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Facades.Native;

namespace Calnorex.Game.Facades.Screenshot
{
    /// <summary>
    /// Takes a picture of the screen for a target and shares it through the device, where the
    /// device can share.
    /// </summary>
    public class ScreenshotFacade : BaseFacade
    {
        private NativeFacade NativeFacade { get; set; }
        private ICoroutineRunner CoroutineRunner { get; set; }

        public bool ScreenshotsAvailables()
        {
            return NativeFacade.IsShareSupported();
        }

        /// <summary>
        /// At the end of the frame after the target prepared, reads the rectangle of the screen,
        /// scaled down to maxHeight rows when it is taller, and hands it to the target.
        /// </summary>
        public void TakeScreenshot(Rect rect, IScreenshotTarget target, int maxHeight)
        {
            CoroutineRunner.Execute(Capture(rect, target, maxHeight));
        }

        /// <summary>
        /// The target hears the outcome; the picture is destroyed then.
        /// </summary>
        public void ShareScreenshot(Texture2D screenshot, string groupKey, IScreenshotTarget target, Dictionary<string, object> replaceObject)
        {
            CoroutineRunner.Execute(Share(screenshot, groupKey, target, replaceObject));
        }

        private IEnumerator Capture(Rect rect, IScreenshotTarget target, int maxHeight)
        {
            target.PrepareForScreenshot();
            yield return new WaitForEndOfFrame();
            Texture2D screen = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screen.ReadPixels(rect, 0, 0);
            screen.Apply();
            target.ScreenshotCompleted(screen.height > maxHeight ? Scale(screen, maxHeight) : screen);
        }

        private static Texture2D Scale(Texture2D source, int height)
        {
            int width = Mathf.RoundToInt(source.width * (float)height / source.height);
            Texture2D scaled = new Texture2D(width, height, TextureFormat.RGB24, false);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    scaled.SetPixel(x, y, source.GetPixel(x * source.width / width, y * source.height / height));
                }
            }
            scaled.Apply();
            Object.Destroy(source);
            return scaled;
        }

        private IEnumerator Share(Texture2D screenshot, string groupKey, IScreenshotTarget target, Dictionary<string, object> replaceObject)
        {
            AsyncResult<bool> result = NativeFacade.Share(screenshot, groupKey, replaceObject);
            while (!result.IsDone)
            {
                yield return null;
            }
            Object.Destroy(screenshot);
            target.OnSharingCompleted(result.Success);
        }
    }
}
