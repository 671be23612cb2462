using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using IxvoTran.Vsx;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A stencil of shapes (masters) loaded from a stencil file, whose masters VisioContent
	/// draws in VisioNodes. It wraps IxvoTran.Vsx's Stencil with the GDI+ color and image types.
	/// Written from its callers: PersistContext (hqm creates an empty stencil, hqp and hqq write
	/// and read it), VisioContent and the WinForms sample that lists its Masters.
	/// </summary>
	public class VisioStencil
	{
		private readonly Stencil<Color, Image> stencil;

		private VisioStencil()
		{
			stencil = new Stencil<Color, Image>(new GdiPlatformHelper());
		}

		/// <summary>
		/// Creates an empty stencil.
		/// </summary>
		public static VisioStencil Create()
		{
			return new VisioStencil();
		}

		/// <summary>
		/// Creates an empty stencil for the binary loader to fill (PersistContext's name for
		/// Create).
		/// </summary>
		internal static VisioStencil hqm()
		{
			return Create();
		}

		/// <summary>
		/// Loads a stencil from a stencil XML file.
		/// </summary>
		public static VisioStencil LoadFromXml(string filePath)
		{
			VisioStencil result = new VisioStencil();
			result.stencil.LoadFromXml(filePath);
			return result;
		}

		/// <summary>
		/// Gets the masters of the stencil.
		/// </summary>
		public List<Master<Color, Image>> Masters
		{
			get { return stencil.Masters; }
		}

		/// <summary>
		/// Returns the master with the specified universal name, or null.
		/// </summary>
		public Master<Color, Image> GetMaster(string universalName)
		{
			Master<Color, Image> master;
			if (universalName != null && stencil.MastersByName.TryGetValue(universalName, out master))
				return master;
			foreach (Master<Color, Image> m in stencil.Masters)
				if (m.UniversalName == universalName)
					return m;
			return null;
		}

		/// <summary>
		/// Writes the stencil for the binary format.
		/// </summary>
		internal void hqp(BinaryWriter writer)
		{
			stencil.SaveTo(writer);
		}

		/// <summary>
		/// Reads a stencil hqp wrote.
		/// </summary>
		internal void hqq(BinaryReader reader)
		{
			stencil.LoadFrom(reader);
		}

		/// <summary>
		/// Converts the stencil's colors and images to GDI+ ones.
		/// </summary>
		private sealed class GdiPlatformHelper : IPlatformHelper<Color, Image>
		{
			public Color CreateColor(string value)
			{
				if (string.IsNullOrEmpty(value))
					return Color.Empty;
				string hex = value.TrimStart('#');
				int argb;
				if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
					return hex.Length <= 6 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
				return Color.FromName(value);
			}

			public Color CreateColor(int red, int green, int blue)
			{
				return Color.FromArgb(red, green, blue);
			}

			public int GetR(Color color)
			{
				return color.R;
			}

			public int GetG(Color color)
			{
				return color.G;
			}

			public int GetB(Color color)
			{
				return color.B;
			}

			public string ToString(Color color)
			{
				return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
			}

			public Image CreateImage(Stream stream)
			{
				MemoryStream copy = new MemoryStream();
				stream.CopyTo(copy);
				copy.Position = 0;
				return Image.FromStream(copy);
			}

			public void SaveImage(Stream stream, Image image)
			{
				image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
			}
		}
	}
}
