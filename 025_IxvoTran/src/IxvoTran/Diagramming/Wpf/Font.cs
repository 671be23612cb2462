using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; written from its callers (the JSON and XML persistence, the lane
	// headers, labels and the diagram's unit conversion), which keep a family name and a size and
	// set WPF's style, weight and decorations on it.
	/// <summary>
	/// Describes a font by family name, size, style, weight and decorations.
	/// </summary>
	public class Font
	{
		/// <summary>
		/// Initializes a new instance of the Font class with a size in WPF points.
		/// </summary>
		public Font(string name, double size)
			: this(name, size, GraphicsUnit.WpfPoint)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Font class with a size in the specified unit.
		/// </summary>
		public Font(string name, double size, GraphicsUnit unit)
		{
			Name = name;
			Size = size;
			Unit = unit;
			Style = FontStyles.Normal;
			Weight = FontWeights.Normal;
			Decorations = new TextDecorationCollection();
		}

		/// <summary>Gets the font family name.</summary>
		public string Name { get; private set; }

		/// <summary>Gets the font size, in Unit.</summary>
		public double Size { get; private set; }

		/// <summary>Gets the unit of Size.</summary>
		public GraphicsUnit Unit { get; private set; }

		/// <summary>Gets or sets the font style.</summary>
		public FontStyle Style { get; set; }

		/// <summary>Gets or sets the font weight.</summary>
		public FontWeight Weight { get; set; }

		/// <summary>Gets or sets the text decorations.</summary>
		public TextDecorationCollection Decorations { get; set; }

		/// <summary>Gets the font family.</summary>
		public FontFamily Family
		{
			get { return new FontFamily(Name); }
		}

		/// <summary>Gets whether the font is bold.</summary>
		public bool Bold
		{
			get { return Weight.ToOpenTypeWeight() >= FontWeights.Bold.ToOpenTypeWeight(); }
		}

		/// <summary>Gets whether the font is italic.</summary>
		public bool Italic
		{
			get { return Style == FontStyles.Italic || Style == FontStyles.Oblique; }
		}

		/// <summary>Gets whether the font is underlined.</summary>
		public bool Underline
		{
			get
			{
				foreach (TextDecoration decoration in Decorations)
					if (decoration.Location == TextDecorationLocation.Underline)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Returns a copy of the font.
		/// </summary>
		public Font Clone()
		{
			Font font = new Font(Name, Size, Unit);
			font.Style = Style;
			font.Weight = Weight;
			font.Decorations = Decorations.Clone();
			return font;
		}
	}
}
