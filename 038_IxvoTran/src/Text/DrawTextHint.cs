using System.Drawing;

using IxvoTran.Drawing;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
#else
using GdiBrush = System.Drawing.Brush;
#endif

namespace IxvoTran.Text
{
	/// <summary>
	/// Groups the graphics, font, brush and format used to draw the segments of a text
	/// <see cref="Layout"/>. While a styled word is drawn, Font and Brush hold that word's font and
	/// brush.
	/// </summary>
	public class DrawTextHint
	{
		private IGraphics graphics;
		private Font font;
		private GdiBrush brush;
		private StringFormat format;

		/// <summary>
		/// Creates a hint. The last argument is accepted for the callers' sake; drawing is the same
		/// either way.
		/// </summary>
		public DrawTextHint(IGraphics graphics, Font font, GdiBrush brush, StringFormat format, bool flag)
		{
			this.graphics = graphics;
			this.font = font;
			this.brush = brush;
			this.format = format;
		}

		public IGraphics Graphics
		{
			get { return graphics; }
		}

		public Font Font
		{
			get { return font; }
			internal set { font = value; }
		}

		public GdiBrush Brush
		{
			get { return brush; }
			internal set { brush = value; }
		}

		public StringFormat Format
		{
			get { return format; }
		}
	}
}
