// Stand-in for Unity's audio and rendering (not the engine itself): there is no sound device and
// no renderer. An AudioSource records what would play; a camera draws nothing, so a screenshot is
// blank, but it is encoded as a real PNG of its size.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float pitch = 1f;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public int playCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
			playCount++;
		}

		public void Stop() { isPlaying = false; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture2D : Texture
	{
		private readonly byte[] pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// Nothing was rendered, so the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using MemoryStream stream = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	public class Camera : Component
	{
		public RenderTexture targetTexture;
		public void Render() { }
	}
}
