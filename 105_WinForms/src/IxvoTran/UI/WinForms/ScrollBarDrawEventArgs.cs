using System.Drawing;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Provides data for the <see cref="ScrollBar.Draw"/> event: the part of the bar to paint,
	/// the drawing surface and the part's bounds.
	/// </summary>
	public sealed class ScrollBarDrawEventArgs : DrawEventArgs
	{
		private readonly ScrollBarDrawElement element;

		public ScrollBarDrawEventArgs(ScrollBarDrawElement element, Graphics graphics, Rectangle bounds)
			: base(graphics, bounds)
		{
			this.element = element;
		}

		/// <summary>
		/// Gets the part of the scroll bar to paint.
		/// </summary>
		public ScrollBarDrawElement Element
		{
			get { return element; }
		}
	}
}
