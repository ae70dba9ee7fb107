// Stand-in for the Unity engine's render targets and image encoding (namespace UnityEngine).
// Nothing is rendered: what a camera renders stays blank, and a texture encodes as a PNG of its
// size in opaque black.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		/// <summary>
		/// The depth argument is ignored here, whereas Unity uses it for the depth buffer's bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public static class ImageConversion
	{
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, tex.width);
			WriteInt(header, 4, tex.height);
			header[8] = 8;
			// This always writes 8-bit RGB without alpha, whereas Unity keeps alpha for textures
			// that have it.
			header[9] = 2;
			Chunk(png, "IHDR", header);
			MemoryStream data = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				z.Write(new byte[(tex.width * 3 + 1) * tex.height], 0, (tex.width * 3 + 1) * tex.height);
			}
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void Chunk(MemoryStream png, string type, byte[] data)
		{
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
			data.CopyTo(typed, 4);
			byte[] word = new byte[4];
			WriteInt(word, 0, data.Length);
			png.Write(word, 0, 4);
			png.Write(typed, 0, typed.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			WriteInt(word, 0, (int)~crc);
			png.Write(word, 0, 4);
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
