using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Defines a brush that fills with a hatch pattern.
	/// </summary>
	[Serializable]
	public class HatchBrush : Brush
	{
		private HatchStyle hatchStyle;
		private Color foregroundColor;
		private Color backgroundColor;

		/// <summary>
		/// Creates new instance from string representation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public HatchBrush(string representation)
		{
			DeserializeData(representation);
		}

		/// <summary>
		/// Creates a hatch brush with the specified style and line color on a transparent background.
		/// </summary>
		public HatchBrush(HatchStyle hatchStyle, Color foregroundColor)
			: this(hatchStyle, foregroundColor, Color.Transparent)
		{
		}

		/// <summary>
		/// Creates a hatch brush with the specified style, line color and background color.
		/// </summary>
		public HatchBrush(HatchStyle hatchStyle, Color foregroundColor, Color backgroundColor)
		{
			this.hatchStyle = hatchStyle;
			this.foregroundColor = foregroundColor;
			this.backgroundColor = backgroundColor;
		}

		public override object Clone()
		{
			return new HatchBrush(hatchStyle, foregroundColor, backgroundColor);
		}

		public override string ToString()
		{
			return "IxvoTran.Drawing.HatchBrush";
		}

		internal override string SerializeData()
		{
			// Format: "style;foreground;background".
			StringBuilder b = new StringBuilder();
			b.Append(Convert.FromInt32((int)hatchStyle)).Append(';');
			b.Append(Convert.FromColor(foregroundColor)).Append(';');
			b.Append(Convert.FromColor(backgroundColor));
			return b.ToString();
		}

		internal override void DeserializeData(string representation)
		{
			string[] args = representation.Split(';');
			hatchStyle = (HatchStyle)Convert.ToInt32(args[0]);
			foregroundColor = Convert.ToColor(args[1]);
			backgroundColor = Convert.ToColor(args[2]);
		}

		public override System.Drawing.Brush CreateGdiBrush(RectangleF rc)
		{
			return new System.Drawing.Drawing2D.HatchBrush(hatchStyle, foregroundColor, backgroundColor);
		}

		/// <summary>
		/// Gets or sets the hatch pattern.
		/// </summary>
		public HatchStyle HatchStyle
		{
			get { return hatchStyle; }
			set { hatchStyle = value; }
		}

		/// <summary>
		/// Gets or sets the color of the hatch lines.
		/// </summary>
		public Color ForegroundColor
		{
			get { return foregroundColor; }
			set { foregroundColor = value; }
		}

		/// <summary>
		/// Gets or sets the color between the hatch lines.
		/// </summary>
		public Color BackgroundColor
		{
			get { return backgroundColor; }
			set { backgroundColor = value; }
		}
	}
}
