/*
 * Produces solid-colour 1x1 textures for drawing fills, and caches one texture per colour in a
 * static dictionary so each colour is created only once and reused afterwards. The named
 * properties are shortcuts that go through the same cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Utils.View
{
  public class TextureUtils
  {
    /// <summary>
    /// Keyed by Color value, so equal colours built separately share one entry.
    /// </summary>
    static Dictionary<Color, Texture2D> textures = new Dictionary<Color, Texture2D>();

    public static Texture2D GetSolidTexture(Color color)
    {
      Texture2D texture = null;
      if (!textures.TryGetValue(color, out texture))
      {
        // Point filtering and Repeat wrapping let the single pixel stretch or tile as a flat
        // colour with no blending.
        texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Repeat;
        texture.SetPixel(0, 0, color);
        // Apply uploads the pixel that SetPixel wrote, so the texture shows the colour when it is
        // drawn.
        texture.Apply();
        textures[color] = texture;
      }
      return texture;
    }

    public static Texture2D red { get { return GetSolidTexture(Color.red); } }
    public static Texture2D black { get { return GetSolidTexture(Color.black); } }
    public static Texture2D white { get { return GetSolidTexture(Color.white); } }
    public static Texture2D gray { get { return GetSolidTexture(Color.gray); } }
    public static Texture2D cyan { get { return GetSolidTexture(Color.cyan); } }
    public static Texture2D green { get { return GetSolidTexture(Color.green); } }
    public static Texture2D blue { get { return GetSolidTexture(Color.blue); } }
    /// <summary>
    /// A new Color is built on each call, but it is a value key, so the cached texture is still
    /// found.
    /// </summary>
    public static Texture2D lightBlue { get { return GetSolidTexture(new Color(0.5f, 0.5f, 1f)); } }
    public static Texture2D clear { get { return GetSolidTexture(Color.clear); } }
      public static Texture2D magenta { get { return GetSolidTexture(Color.magenta); } }
      public static Texture2D yellow { get { return GetSolidTexture(Color.yellow); } }
 }
}
