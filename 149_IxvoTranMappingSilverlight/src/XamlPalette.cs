using System.Windows.Media;

namespace IxvoTran.Mapping.Silverlight
{
	/// <summary>
	/// Defines a custom color scheme to be used by a map layer.
	/// </summary>
	public class XamlPalette : IPalette<Color>
	{
		/// <summary>
		/// SetFillColor indexes this array; indexes beyond its length fall back to light grey.
		/// </summary>
		private Color[] fillColors = new Color[]
		{
            Color.FromArgb(255, 144, 238, 144),
            Color.FromArgb(255, 135, 206, 250),
            Color.FromArgb(255, 249, 227, 104),
            Color.FromArgb(255, 255, 182, 193),
            Color.FromArgb(255, 221, 160, 221),
            Color.FromArgb(255, 255, 160, 122),
            Color.FromArgb(255, 220, 220, 220)
        };

		private Color lineColor = Color.FromArgb(255, 0, 0, 0);
		/// <summary>
		/// Partly transparent (alpha 180), so the highlighted area still shows what lies beneath.
		/// </summary>
		private Color highlightColor = Color.FromArgb(180, 255, 255, 255);
		
		#region IPalette<Color> Members
		/// <summary> 
		/// Gets or sets colors used to draw map elements.
		/// </summary>
		public Color[] FillColors
		{
			get { return fillColors; }
			set { fillColors = value; }
		}

		/// <summary> 
		/// Gets or sets color used to draw element borders.
		/// </summary>
		public Color LineColor
		{
			get { return lineColor; }
			set { lineColor = value; }
		}

		/// <summary> 
		/// Gets or sets color used to draw highlights in addition to
		/// the areas other elements claim.
		/// </summary>
		public Color HighlightColor
		{
			get { return highlightColor; }
			set { highlightColor = value; }
		}
		#endregion
	}
}
