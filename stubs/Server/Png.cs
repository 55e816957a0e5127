// Stand-in of the game's web site: makes the small PNG image it serves as the banner.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Server
{
	internal static class Png
	{
		private static readonly uint[] crcTable = MakeCrcTable();

		// rgba: width * height pixels, 4 bytes each, row by row.
		internal static byte[] Make(int width, int height, byte[] rgba)
		{
			if (rgba.Length != width * height * 4)
			{
				throw new ArgumentException("rgba must hold width * height * 4 bytes");
			}
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

				byte[] header = new byte[13];
				WriteBigEndian(header, 0, (uint)width);
				WriteBigEndian(header, 4, (uint)height);
				header[8] = 8;  // bits per channel
				header[9] = 6;  // colour type: RGBA
				// compression, filter, interlace: 0
				WriteChunk(png, "IHDR", header);

				using (MemoryStream compressed = new MemoryStream())
				{
					using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
					{
						for (int y = 0; y < height; y++)
						{
							zlib.WriteByte(0);  // filter: none
							zlib.Write(rgba, y * width * 4, width * 4);
						}
					}
					WriteChunk(png, "IDAT", compressed.ToArray());
				}

				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		private static void WriteChunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteBigEndian(length, 0, (uint)data.Length);
			png.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
			Array.Copy(data, 0, typeAndData, 4, data.Length);
			png.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			WriteBigEndian(crc, 0, Crc(typeAndData));
			png.Write(crc, 0, 4);
		}

		private static void WriteBigEndian(byte[] target, int offset, uint value)
		{
			target[offset] = (byte)(value >> 24);
			target[offset + 1] = (byte)(value >> 16);
			target[offset + 2] = (byte)(value >> 8);
			target[offset + 3] = (byte)value;
		}

		// CRC-32 as the PNG specification gives it.
		private static uint Crc(byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFF;
		}

		private static uint[] MakeCrcTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			return table;
		}
	}
}
