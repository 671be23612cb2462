/*
 * Draws the fold/unfold button of a container node and toggles folding when it is clicked.
 * GetIconRect works out the icon square, and Draw, HitTest and OnClick all use it, so the drawn
 * area and the clickable area match. A renderer set in Renderers may draw the icon itself.
 * Otherwise a gradient ellipse is drawn with a double chevron, pointing up when unfolded and down
 * when folded.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	internal sealed class FoldIconManipulator : Manipulator
	{
		public FoldIconManipulator(DiagramItem item)
			: base(item)
		{
		}

		public override void Draw(DrawingContext dc)
		{
			ContainerNode node = (ContainerNode)Item;

			Rect nodeRect = new Rect(node.Size);

			double minSize = Constants.GetMinItemSize(node.MeasureUnit);

			// Nodes smaller than the minimum item size, or shorter than their caption, get no
			// icon.
			if (nodeRect.Width < minSize || nodeRect.Height < minSize ||
				nodeRect.Height < node.EffectiveCaptionHeight)
				return;

			Rect r = GetIconRect();
			if (r.Width <= 0 || r.Height <= 0)
				return;

			FoldIconRenderer renderer = Renderers.FoldIconRenderer;
			if (renderer != null)
			{
				// A true result means the renderer drew the icon itself, so the default drawing is
				// skipped.
				if (renderer.Draw(node, dc, r))
					return;
			}

			LinearGradientBrush brush = new LinearGradientBrush(
				Colors.White, Color.FromRgb(198, 206, 218), r.TopLeft, r.BottomRight);

			Pen p1 = Item.Parent.GetCachedPen(new SolidColorBrush(
				Color.FromRgb(128, 128, 128)));
			Pen p2 = Item.Parent.GetCachedPen(Brushes.Black);

			DrawingHelpers.DrawEllipseInRect(dc, brush, p1, r);

			// Draw arrow
			double len = r.Width / 5f;
			double x = r.Left + r.Width / 2f;
			double y = r.Top + r.Height / 2f - len / 2;
			// The second chevron starts two pixels lower and is shorter by the same amount, so
			// both end on the same row. For example, r 20 wide at top 0 with offset 2 gives len 4,
			// y 8 and y2 10, and both sets of arms end at y 12.
			double offset = Constants.GetPixel(node.MeasureUnit) * 2;
			double len2 = len - offset;
			double y2 = y + offset;
			double y2b = r.Top + r.Height / 2 + len / 2;
			double y2b2 = y2b - offset;

			if (!node.Folded)
			{
				DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y, x - len, y + len);
				DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y, x + len, y + len);
				// When offset is at least len, the inner chevron would have no length, so only one
				// is drawn.
				if (len2 > 0)
				{
					DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y2, x - len2, y2 + len2);
					DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y2, x + len2, y2 + len2);
				}
			}
			else
			{
				DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y2b, x - len, y2b - len);
				DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y2b, x + len, y2b - len);
				if (len2 > 0)
				{
					DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y2b2, x - len2, y2b2 - len2);
					DrawingHelpers.DrawLineFromCoordinates(dc, p2, x, y2b2, x + len2, y2b2 - len2);
				}
			}
		}

		public override void AddToRepaintRect(ref Rect r)
		{
		}

		public override void OnClick(Point p)
		{
			ContainerNode node = (ContainerNode)Item;
			Rect r = GetIconRect();

			if (Utilities.PointInRect(p, r))
			{
				// The flag is flipped first, so the branch below fires for the new state.
				node.Folded = !node.Folded;

				Diagram d = node.Parent;
				if (node.Folded)
					d.FoldChildren(node);
				else
					d.UnfoldChildren(node);
			}
		}

		public override bool HitTest(Point hitPoint)
		{
			return Utilities.PointInRect(hitPoint, GetIconRect());
		}

		public override bool SupportClipping()
		{
			return false;
		}

		private Rect GetIconRect()
		{
			ContainerNode node = (ContainerNode)Item;

			// Rect(Size) sits at the origin, so the icon is placed in node-local coordinates at
			// the top of the node.
			Rect r = new Rect(node.Size);
			double size = node.FoldIconSize ?? node.EffectiveCaptionHeight;

			double padding = Constants.GetContainerFolderPadding(Item.MeasureUnit);
			// The padding is capped at a quarter of the size, so the icon keeps at least half its
			// side. A size of 16 gives at most 4 padding and an 8×8 icon.
			if (padding > (size / 4))
				padding = size / 4;

			Rect iconRect = r;
			iconRect.Width = size;
			iconRect.Height = size;
			iconRect.X = r.Right - size;
			FoldIconRenderer renderer = Renderers.FoldIconRenderer;
			if (renderer != null)
			{
				if (renderer.Alignment == System.Windows.Media.AlignmentX.Left)
				{
					iconRect.X = r.Left;
				}
				else if(renderer.Alignment == System.Windows.Media.AlignmentX.Center)
				{
					iconRect.X = Utilities.MiddlePoint(r).X - size / 2;
				}
			}
			iconRect.Inflate(-padding, -padding);

			return iconRect;
		}
	}
}
