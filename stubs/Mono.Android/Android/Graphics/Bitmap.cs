// Stand-in for Android.Graphics.Bitmap and BitmapFactory: a bitmap holds its size and ARGB
// pixels; Compress writes them as a PNG, and the factory reads a PNG's size (its pixels stay
// blank: the stand-in canvas records drawing and doesn't rasterise it).
using System;
using System.IO;
using System.IO.Compression;

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
		public sealed class Config
		{
			Config() { }
			public static readonly Config Argb8888 = new Config();
		}

		public sealed class CompressFormat
		{
			CompressFormat() { }
			public static readonly CompressFormat Png = new CompressFormat();
		}

		readonly int[] pixels;

		Bitmap(int width, int height)
		{
			Width = width;
			Height = height;
			pixels = new int[width * height];
		}

		public int Width { get; }
		public int Height { get; }

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
				throw new ArgumentException("width and height must be > 0");
			return new Bitmap(width, height);
		}

		public int GetPixel(int x, int y) => pixels[y * Width + x];
		public void SetPixel(int x, int y, int color) => pixels[y * Width + x] = color;
		public void EraseColor(int color) => Array.Fill(pixels, color);

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			void Chunk(string type, byte[] data)
			{
				var head = new byte[8];
				WriteInt(head, 0, data.Length);
				System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
				stream.Write(head, 0, 8);
				stream.Write(data, 0, data.Length);
				var crc = new byte[4];
				WriteInt(crc, 0, (int)Crc(head, 4, 4, data));
				stream.Write(crc, 0, 4);
			}
			stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, Width);
			WriteInt(header, 4, Height);
			header[8] = 8;
			header[9] = 6;
			Chunk("IHDR", header);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < Height; y++)
				{
					z.WriteByte(0);
					for (int x = 0; x < Width; x++)
					{
						int c = pixels[y * Width + x];
						z.Write(new[] { (byte)(c >> 16), (byte)(c >> 8), (byte)c, (byte)(c >> 24) }, 0, 4);
					}
				}
			Chunk("IDAT", raw.ToArray());
			Chunk("IEND", new byte[0]);
			return true;
		}

		static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static uint Crc(byte[] head, int offset, int count, byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			void Add(byte b)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			for (int i = offset; i < offset + count; i++)
				Add(head[i]);
			foreach (var b in data)
				Add(b);
			return ~crc;
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		/// <summary>Reads a PNG's size from its header; null for any other data.</summary>
		public static Bitmap DecodeStream(Stream stream, Options options = null)
		{
			var header = new byte[24];
			int read = 0, n;
			while (read < 24 && (n = stream.Read(header, read, 24 - read)) > 0)
				read += n;
			if (read < 24 || header[0] != 137 || header[1] != 80 || header[2] != 78 || header[3] != 71)
				return null;
			int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			if (options != null)
			{
				options.OutWidth = width;
				options.OutHeight = height;
				if (options.InJustDecodeBounds)
					return null;
			}
			return Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
		}

		public static Bitmap DecodeFile(string pathName)
		{
			if (!File.Exists(pathName))
				return null;
			using (var stream = File.OpenRead(pathName))
				return DecodeStream(stream);
		}

		/// <summary>Decodes a drawable resource; null when the resources hold no such id.</summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options options)
		{
			var stream = res.OpenRawResource(id);
			if (stream == null)
				return null;
			using (stream)
				return DecodeStream(stream, options);
		}
	}
}
