using System.Collections.Generic;
using System.IO;
using System.Numerics;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Skia;
using SkiaSharp;
using Point = Microsoft.Maui.Graphics.Point;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Manages the fonts used by IxvoTran.Drawing diagram libraries.
	/// </summary>
	public static class FontManager
	{
		private static Dictionary<string, SKTypeface> fonts;

		static FontManager()
		{
			fonts = new Dictionary<string, SKTypeface>();
		}

		/// <summary>
		/// The typeface registered under the name, else the system's of that family.
		/// </summary>
		internal static SKTypeface GetTypeface(string name)
		{
			return fonts.TryGetValue(name, out SKTypeface typeface) ? typeface : SKTypeface.FromFamilyName(name);
		}

		internal static void Apply(ICanvas g, string name)
		{
			// Only a SkiaCanvasEx can take a registered typeface. Other canvases, or names that
			// were never registered, are left unchanged.
			if (g is SkiaCanvasEx gx && fonts.ContainsKey(name))
				gx.SetTypeface(fonts[name]);
		}

		/// <summary>
		/// Registers a TTF font to be used for rendering diagram nodes.
		/// </summary>
		/// <param name="fontFile">The opened TTF file.</param>
		public static void Register(Stream fontFile)
		{
			try
			{
				// Reads the first face in the stream. A null result or an exception registers
				// nothing, and the caller is not told.
				SKTypeface font = SKTypeface.FromStream(fontFile, 0);

				if (font != null)
					fonts[font.FamilyName] = font;
			}
			catch { }
		}

		/// <summary>
		/// Registers a TTF font to be used for rendering diagram nodes. This method allows
		/// setting a custom name for the font.
		/// </summary>
		public static void Register(Stream fontFile, string overrideName)
		{
			try
			{
				SKTypeface font = SKTypeface.FromStream(fontFile, 0);

				if (font != null)
					fonts[overrideName] = font;
			}
			catch { }
		}
	}
}
