using System.Text;
using UnityEngine;
using Random = System.Random;

namespace Calnorex.Commons.Utils.Randoms
{
    /// <summary>
    /// Random values drawn from a System.Random; Default is shared by the whole game.
    /// </summary>
    public static class RandomUtils
    {
        private const string CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        public static readonly Random Default = new Random();

        /// <summary>
        /// An integer from min up to max, max left out; min when max is not above it.
        /// </summary>
        public static int Range(this Random random, int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        /// <summary>
        /// A number between min and max, either of which may be the larger.
        /// </summary>
        public static float Range(this Random random, float min, float max)
        {
            return min + (max - min) * (float)random.NextDouble();
        }

        public static float Range01(this Random random)
        {
            return (float)random.NextDouble();
        }

        /// <summary>
        /// True with the given probability (0 never, 1 always).
        /// </summary>
        public static bool FlipACoin(this Random random, float probability)
        {
            return random.NextDouble() < probability;
        }

        /// <summary>
        /// Letters and digits.
        /// </summary>
        public static string NextString(this Random random, int length)
        {
            var text = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                text.Append(CHARS[random.Next(CHARS.Length)]);
            }
            return text.ToString();
        }

        /// <summary>
        /// Points in a rectangle of the given size centred on center, turned by orientation; the
        /// rectangle lies in the x-z plane before it is turned.
        /// </summary>
        public static Vector3[] RandomsInRect(this Random random, int count, Quaternion orientation, Vector3 center, Vector2 size)
        {
            var points = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                var local = new Vector3(random.Range(-size.x / 2f, size.x / 2f), 0f, random.Range(-size.y / 2f, size.y / 2f));
                points[i] = center + orientation * local;
            }
            return points;
        }

        /// <summary>
        /// Points at a distance from minRadius to radius from center, in the plane whose normal is
        /// given.
        /// </summary>
        public static Vector3[] RandomsInCircle(this Random random, int count, Vector3 center, Vector3 normal, float radius, float minRadius)
        {
            Vector3 n = normal.normalized;
            Vector3 a = Vector3.Cross(n, Mathf.Abs(n.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
            Vector3 b = Vector3.Cross(n, a);
            var points = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                float angle = random.Range(0f, 2f * Mathf.PI);
                float distance = random.Range(minRadius, radius);
                points[i] = center + (a * Mathf.Cos(angle) + b * Mathf.Sin(angle)) * distance;
            }
            return points;
        }
    }
}
