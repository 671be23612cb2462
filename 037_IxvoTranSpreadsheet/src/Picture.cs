using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// An image placed on a worksheet.
	/// </summary>
	public class Picture : InteractiveObject
	{
		private Image source;

		/// <summary>
		/// Initializes a new picture on the specified worksheet.
		/// </summary>
		internal Picture(Worksheet worksheet)
			: base(worksheet)
		{
		}

		/// <summary>
		/// Gets or sets the image shown by the picture.
		/// </summary>
		public Image Source
		{
			get { return source; }
			set
			{
				if (source == value)
					return;

				object oldValue = source;
				source = value;
				OnPropertyChanged(nameof(Source), oldValue, value);
			}
		}

		/// <summary>
		/// Draws the image scaled into the picture's bounds, then its outline.
		/// </summary>
		internal override void Draw(IRenderTarget target, RenderContext context, Rectangle rect)
		{
			if (source != null)
				target.DrawImage(source, rect);

			base.Draw(target, context, rect);
		}

		/// <summary>
		/// Without an explicit width, the picture is as wide as its image.
		/// </summary>
		internal override Measure GetActualWidth()
		{
			Measure width = base.GetActualWidth();
			if (width == null && source != null)
				width = new Measure(source.Width, MeasureUnit.Pixel);
			return width;
		}

		/// <summary>
		/// Without an explicit height, the picture is as high as its image.
		/// </summary>
		internal override Measure GetActualHeight()
		{
			Measure height = base.GetActualHeight();
			if (height == null && source != null)
				height = new Measure(source.Height, MeasureUnit.Pixel);
			return height;
		}
	}
}
