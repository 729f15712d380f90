// Stand-in for VelvelioUtils.MakeScreenShot (screenshot helper, not available here): writes a blank white PNG of the asked size.
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace VelvelioUtils
{
	public class MakeScreenShot
	{
		public static readonly MakeScreenShot Instance = new MakeScreenShot();

		public void GetScreenShot(Rect rect, int width, int height)
		{
			string dir = Application.temporaryCachePath + "/screenshot";
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(dir + "/ScreenShot.png", BlankPng(width, height));
		}

		static byte[] BlankPng(int width, int height)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int i = 1; i < row.Length; i++) row[i] = 255;
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;	// bit depth
			header[9] = 2;	// RGB
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] buf = new byte[12 + data.Length];
			BigEndian(buf, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
			data.CopyTo(buf, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(buf, 8 + data.Length, ~crc);
			s.Write(buf, 0, buf.Length);
		}

		static void BigEndian(byte[] buf, int at, uint v)
		{
			buf[at] = (byte)(v >> 24);
			buf[at + 1] = (byte)(v >> 16);
			buf[at + 2] = (byte)(v >> 8);
			buf[at + 3] = (byte)v;
		}
	}
}
