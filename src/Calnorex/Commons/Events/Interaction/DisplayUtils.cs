using UnityEngine;

namespace Calnorex.Commons.Events.Interaction
{
    /// <summary>
    /// Distances on the screen, in inches, so that they mean the same on every display.
    /// </summary>
    public static class DisplayUtils
    {
        /// <summary>
        /// The dots per inch taken when the display tells none.
        /// </summary>
        private const float DEFAULT_DPI = 72f;

        /// <summary>
        /// Whether two screen points are within that many inches of each other.
        /// </summary>
        public static bool Near(Vector2 a, Vector2 b, float inches)
        {
            float dpi = Screen.dpi > 0 ? Screen.dpi : DEFAULT_DPI;
            return (a - b).magnitude / dpi <= inches;
        }
    }
}
