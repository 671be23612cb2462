using System;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Encapsulates a text format and/or a font.
	/// </summary>
#if MAUI
	public class Font : ICloneable, IDisposable
#else
	public class Font : ICloneable
#endif
	{
		private string name;
		private double size;
		/// <summary>
		/// Never assigned in the shown code, so Height always reads 0.
		/// </summary>
		private readonly int height;
		private FontStyle style;
		private GraphicsUnit unit;

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
		/// </summary>
		/// <param name="name">Family of the font.</param>
		/// <param name="size">Size of the font.</param>
		public Font(string name, double size)
		{
			Name = name;
			Size = size;
			Style = FontStyle.Regular;
			// The shorter constructors default to points and regular style.
			Unit = GraphicsUnit.Point;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
		/// </summary>
		/// <param name="name">Family of the font.</param>
		/// <param name="size">Size of the font.</param>
		/// <param name="style">Style of the font.</param>
		public Font(string name, double size, FontStyle style)
		{
			Name = name;
			Size = size;
			Style = style;
			Unit = GraphicsUnit.Point;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
		/// </summary>
		/// <param name="name">Family of the font.</param>
		/// <param name="size">Size of the font.</param>
		/// <param name="style">Style of the font.</param>
		/// <param name="unit">Size unit of the font.</param>
		public Font(string name, double size, FontStyle style, GraphicsUnit unit)
		{
			Name = name;
			Size = size;
			Style = style;
			Unit = unit;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class of the specified family.
		/// </summary>
		public Font(FontFamily family, double size, GraphicsUnit unit)
			: this(family.Name, size, FontStyle.Regular, unit)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class of the specified family.
		/// </summary>
		public Font(FontFamily family, double size, FontStyle style, GraphicsUnit unit)
			: this(family.Name, size, style, unit)
		{
		}

		/// <summary>
		/// Creates a copy of this font object.
		/// </summary>
		public object Clone()
		{
			// Shallow copy, so the clone shares nothing mutable: every field is a string, number
			// or enum.
			return MemberwiseClone();
		}

		/// <summary>
		/// Gets or sets the font family name of this font.
		/// </summary>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the family of this font, named as <see cref="Name"/>.
		/// </summary>
		public FontFamily FontFamily
		{
			get { return new FontFamily(this.name); }
		}

		/// <summary>
		/// Gets or sets the size of this font in the specified <see cref="GraphicsUnit"/>.
		/// </summary>
		public double Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		/// <summary>
		/// Gets the line height of this font in the specified <see cref="GraphicsUnit"/>.
		/// </summary>
		public int Height
		{
			get { return this.height; }
		}

		/// <summary>
		/// Gets or sets the style font info for this font: bold, italic, underline or strike-out.
		/// </summary>
		public FontStyle Style
		{
			get { return this.style; }
			set { this.style = value; }
		}

		/// <summary>
		/// Gets or sets the size unit of this font.
		/// </summary>
		public GraphicsUnit Unit
		{
			get { return this.unit; }
			set { this.unit = value; }
		}

		/// <summary>
		/// Gets the size of this font measured in points.
		/// </summary>
		public double SizeInPoints
		{
			// Converts from Unit to points at 72 per inch. For example, 16 in a unit with 96 per
			// inch gives 16 * 72 / 96 = 12 points.
			get { return Size * 72 / Utilities.UnitsPerInch(Unit); }
		}

#if !XAMARIN
		/// <summary>
		/// Gets the line spacing of this font, in pixels at the given resolution (dots per inch).
		/// The Xamarin.Forms flavour measures it through the platform (099's Xamarin/GdiNames.cs).
		/// </summary>
		public float GetHeight(double dpi)
		{
			using (var font = new SkiaSharp.SKFont(FontManager.GetTypeface(name), (float)(SizeInPoints * dpi / 72)))
				return font.Spacing;
		}
#endif

		/// <summary>
		/// Gets a value indicating whether this font has the bold style applied.
		/// </summary>
		public bool Bold
		{
			// Style is a flag set. Each of these properties tests a single bit, so several styles
			// can be on together.
			get { return (style & FontStyle.Bold) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the italic style applied.
		/// </summary>
		public bool Italic
		{
			get { return (style & FontStyle.Italic) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the strikeout (strikethrough) style applied.
		/// </summary>
		public bool Strikeout
		{
			get { return (style & FontStyle.Strikeout) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the underline style applied.
		/// </summary>
		public bool Underline
		{
			get { return (style & FontStyle.Underline) != 0; }
		}

		/// <summary>
		/// Fallback font used when none is given: 12 points, regular style.
		/// </summary>
		internal static Font Default = new("Open Sans", 12);
#if MAUI
		// The MAUI.Graphics objects hold nothing to release; the diagram model, shared with the GDI+
		// flavour, disposes of them in using blocks.
		public void Dispose()
		{
		}
#endif
	}
}
