// Stand-in for the Unity engine (UnityEngine): Texture2D, a size read from and written to PNG data; the pixels are blank (nothing is drawn for ReadPixels to read).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		static readonly byte[] pngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;

		public Texture2D(int width, int height)
		{
			engineWidth = width;
			engineHeight = height;
		}

		/// <summary>Takes the size of the PNG image in data (from its IHDR chunk); false, and no change, when data is not a PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
			{
				return false;
			}
			for (int i = 0; i < pngSignature.Length; i++)
			{
				if (data[i] != pngSignature[i])
				{
					return false;
				}
			}
			if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
			{
				return false;
			}
			engineWidth = ReadBigEndian(data, 16);
			engineHeight = ReadBigEndian(data, 20);
			return true;
		}

		/// <summary>Reads the screen's pixels into the texture: nothing is drawn, so they stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
		}

		/// <summary>Uploads the pixels to the graphics card: there is none.</summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		/// <summary>A real PNG of the texture's size, every pixel transparent black.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(pngSignature, 0, pngSignature.Length);

			byte[] header = new byte[13];
			WriteBigEndian(header, 0, engineWidth);
			WriteBigEndian(header, 4, engineHeight);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(png, "IHDR", header);

			// Each row is a filter byte (0, none) followed by 4 bytes (RGBA) per pixel.
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + engineWidth * 4];
				for (int y = 0; y < engineHeight; y++)
				{
					zlib.Write(row, 0, row.Length);
				}
			}
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static int ReadBigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		static void WriteBigEndian(byte[] data, int offset, int value)
		{
			data[offset] = (byte)(value >> 24);
			data[offset + 1] = (byte)(value >> 16);
			data[offset + 2] = (byte)(value >> 8);
			data[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream png, string type, byte[] content)
		{
			byte[] buffer = new byte[12 + content.Length];
			WriteBigEndian(buffer, 0, content.Length);
			for (int i = 0; i < 4; i++)
			{
				buffer[4 + i] = (byte)type[i];
			}
			System.Array.Copy(content, 0, buffer, 8, content.Length);
			WriteBigEndian(buffer, 8 + content.Length, (int)Crc(buffer, 4, 4 + content.Length));
			png.Write(buffer, 0, buffer.Length);
		}

		/// <summary>The CRC-32 that PNG chunks end with, over the chunk's type and content.</summary>
		static uint Crc(byte[] data, int offset, int count)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				crcTable = table;
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = offset; i < offset + count; i++)
			{
				crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
