// Stand-in for Unity's Texture2D (engine absent here): keeps the image bytes it loads and reads their size; no pixel decoding.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		byte[] png;   // the PNG bytes last loaded, given back by EncodeToPNG

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Reads the size from a PNG or JPEG header; false (texture unchanged) for anything else.
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BigEndian(data, 16, 4); height = BigEndian(data, 20, 4);
				png = (byte[])data.Clone();
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int i = 2; i + 9 < data.Length; )
			{
				if (data[i] != 0xFF) return false;
				byte m = data[i + 1];
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					height = BigEndian(data, i + 5, 2); width = BigEndian(data, i + 7, 2);
					png = null;
					return true;
				}
				i += 2 + BigEndian(data, i + 2, 2);
			}
			return false;
		}

		// The loaded PNG as it was, else a blank RGBA PNG of this size.
		public byte[] EncodeToPNG()
		{
			if (png != null) return (byte[])png.Clone();
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++) z.Write(new byte[1 + 4 * width], 0, 1 + 4 * width);
			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, width); PutBigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", raw.ToArray()); Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}

		static int BigEndian(byte[] b, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | b[at + i]; return v; }
		static void PutBigEndian(byte[] b, int at, int v) { for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i)); }

		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			PutBigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
			}
			PutBigEndian(b, 8 + data.Length, (int)~crc);
			o.Write(b, 0, b.Length);
		}
	}
}
