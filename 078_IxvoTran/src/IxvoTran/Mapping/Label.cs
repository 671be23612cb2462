namespace IxvoTran.Mapping
{
	/// <summary>
	/// Text shown next to a map element, with its font and, once a canvas has measured it, its
	/// bounds in device coordinates.
	/// </summary>
	public class Label
	{
		public Label(string text)
		{
			Text = text;
			FontName = "Arial";
			FontSize = 8;
			Visible = true;
		}

		public string Text { get; set; }

		public string FontName { get; set; }

		public double FontSize { get; set; }

		/// <summary>
		/// Gets or sets whether the text is broken into groups of words on several lines.
		/// </summary>
		public bool WordWrap { get; set; }

		/// <summary>
		/// Gets or sets whether the label is turned to follow its line.
		/// </summary>
		public bool Rotate { get; set; }

		/// <summary>
		/// Gets or sets the rotation in degrees.
		/// </summary>
		public double RotationAngle { get; set; }

		/// <summary>
		/// Gets or sets the measured bounds in device coordinates; null until measured.
		/// </summary>
		public Rect BoundingBox { get; set; }

		public bool Visible { get; set; }

		/// <summary>
		/// Drops the measured bounds so the next drawing measures the label again.
		/// </summary>
		public void Invalidate()
		{
			BoundingBox = null;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
