using System;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Gauges
{
	/// <summary>
	/// Lays each child out in the largest square that fits, centered in the panel, so round
	/// gauges stay round in a wide or tall control.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CenterPanel : VisualElementContainer
	{
		protected override SizeF MeasureOverride(SizeF constraint)
		{
			// The panel takes the whole constraint; each child is offered the square, e.g. 300x200
			// gives 200x200.
			DesiredSize = Utils.DesiredSizeOf(Size, constraint);
			SizeF square = Square(DesiredSize);
			foreach (VisualElement child in Children)
				child.Measure(ComputeBounds(child, square).Size);
			return DesiredSize;
		}

		protected override void ArrangeOverride()
		{
			SizeF square = Square(DesiredSize);
			float left = (DesiredSize.Width - square.Width) / 2;
			float top = (DesiredSize.Height - square.Height) / 2;
			foreach (VisualElement child in Children)
			{
				if (child.IsVisible)
				{
					child.Arrange();
					RectangleF bounds = ComputeBounds(child, square);
					child.RenderSize = bounds.Size;
					child.offsetX = left + bounds.X;
					child.offsetY = top + bounds.Y;
				}
			}
		}

		private static SizeF Square(SizeF size)
		{
			float side = Math.Min(size.Width, size.Height);
			return new SizeF(side, side);
		}
	}
}
