// Stands in for the Unity engine: art assets (textures, materials, shaders, fonts, sounds). They keep what the code sets; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine {
	public enum TextureFormat {
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode {
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode {
		Repeat,
		Clamp
	}

	public class Texture : Object {
		protected int textureWidth = 4;
		protected int textureHeight = 4;

		public int width {
			get { return textureWidth; }
			set { textureWidth = value; }
		}

		public int height {
			get { return textureHeight; }
			set { textureHeight = value; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public float mipMapBias { get; set; }
	}

	/// <summary>A texture whose pixels the code sets and reads back; blank (clear) until then.</summary>
	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D() : this(4, 4) {
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			textureWidth = width;
			textureHeight = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		Color[] Pixels {
			get { return pixels ?? (pixels = new Color[textureWidth * textureHeight]); }
		}

		public void SetPixel(int x, int y, Color color) {
			if (x >= 0 && y >= 0 && x < textureWidth && y < textureHeight) {
				Pixels[y * textureWidth + x] = color;
			}
		}

		public Color GetPixel(int x, int y) {
			// Out-of-range coordinates are always clamped here, whatever wrapMode holds; Unity
			// repeats them when the wrap mode is Repeat.
			x = Mathf.Clamp(x, 0, textureWidth - 1);
			y = Mathf.Clamp(y, 0, textureHeight - 1);
			return Pixels[y * textureWidth + x];
		}

		/// <summary>
		/// An empty body: in Unity this uploads the set pixels to the graphics card.
		/// </summary>
		public void Apply() {
		}

		/// <summary>Reads a rectangle of the screen into the texture at (destX, destY). Nothing is
		/// drawn, so the screen is blank (clear).</summary>
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++) {
				for (int x = 0; x < (int)source.width; x++) {
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 0f));
				}
			}
		}

		/// <summary>The pixels as a PNG file (8-bit RGBA), top row first.</summary>
		public byte[] EncodeToPNG() {
			MemoryStream raw = new MemoryStream();
			for (int y = textureHeight - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < textureWidth; x++) {
					Color32 c = GetPixel(x, y);
					raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true)) {
				raw.Position = 0;
				raw.CopyTo(z);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)textureWidth);
			BigEndian(header, 4, (uint)textureHeight);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream output, string type, byte[] data) {
			byte[] buffer = new byte[data.Length + 12];
			BigEndian(buffer, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) {
				buffer[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, buffer, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++) {
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			BigEndian(buffer, data.Length + 8, crc ^ 0xFFFFFFFF);
			output.Write(buffer, 0, buffer.Length);
		}

		static void BigEndian(byte[] buffer, int offset, uint value) {
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}

	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		/// <summary>A blank shader of that name, the same one each time.</summary>
		public static Shader Find(string name) {
			// Any name gives a shader here, made on the first call; Unity returns null for a
			// shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader shader) || shader == null) {
				shader = new Shader();
				shader.name = name;
				shaders[name] = shader;
			}
			return shader;
		}
	}

	/// <summary>A material keeps its shader, colors, floats and textures by property name.</summary>
	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() {
		}

		public Material(Shader shader) {
			this.shader = shader;
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Shader shader { get; set; }

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
	}

	public class Font : Object {
	}

	public class AudioClip : Object {
		public float length {
			// Always one second here, whatever the clip; Unity gives the clip's real length in
			// seconds.
			get { return 1f; }
		}
	}
}
