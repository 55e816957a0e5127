// Stand-in of Unity's engine (UnityEngine): assets. Nothing is drawn or played; a texture knows its size, read from PNG data.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat
	{
		RGBA32, ARGB32, RGB24, DXT1, DXT5
	}

	public enum SpriteMeshType
	{
		FullRect, Tight
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
		{
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}

		/// <summary>Reads the size of PNG data; false for other data.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < sig.Length; i++)
				if (data[i] != sig[i]) return false;
			Resize(BigEndian(data, 16), BigEndian(data, 20));
			return true;
		}

		static int BigEndian(byte[] d, int at)
		{
			return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}

		public void Apply()
		{
		}
	}

	public class Sprite : Object
	{
		Texture2D image;

		/// <summary>A blank sprite's texture is blank too: 4x4 white, as Unity's default texture (and Unity draws an
		/// Image without a sprite white).</summary>
		public Texture2D texture
		{
			get
			{
				if (image == null)
				{
					image = new Texture2D(4, 4);
					image.name = name;
					for (int i = 0; i < 16; i++)
						image.SetPixel(i % 4, i / 4, Color.white);
				}
				return image;
			}
			private set { image = value; }
		}

		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.name = texture == null ? string.Empty : texture.name;
			return s;
		}
	}

	/// <summary>Plays nothing: it counts what it was asked to play.</summary>
	public class AudioSource : Behaviour
	{
		public bool mute;
		public int playCount;

		public void Play()
		{
			playCount++;
		}
	}
}
