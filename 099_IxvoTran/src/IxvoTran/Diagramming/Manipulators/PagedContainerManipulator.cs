using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
#if MAUI
using GdiSolidBrush = IxvoTran.Drawing.SolidBrush;
#else
using GdiSolidBrush = System.Drawing.SolidBrush;
#endif

namespace IxvoTran.Diagramming.Manipulators
{
	/// <summary>
	/// Draws the previous-page and next-page buttons in the caption of a
	/// <see cref="PagedContainerNode"/> and switches its page when they are clicked.
	/// </summary>
	/// <remarks>
	/// Written from its callers: the node adds it in its constructors and after loading. The
	/// buttons sit at both ends of the caption area of the node
	/// (<see cref="PagedContainerNode.GetNodeCaptionIconBounds"/>), each a square of
	/// <see cref="PagedContainerNode.GetCaptionIconSize"/> centered vertically in the caption;
	/// a custom <see cref="Renderers.PageIconRenderer"/> may draw them instead of the default
	/// arrows. Unlike the table scroll buttons the manipulator is drawn and clicked whether or
	/// not the node is selected, since the page is part of what the node shows.
	/// </remarks>
	internal sealed class PagedContainerManipulator : Manipulator
	{
		public PagedContainerManipulator(PagedContainerNode node) : base(node)
		{
		}

		private PagedContainerNode Node
		{
			get { return (PagedContainerNode)Item; }
		}

		/// <summary>
		/// Computes the two button rectangles in unrotated diagram coordinates.
		/// </summary>
		internal static void GetButtonRects(PagedContainerNode node, out RectangleF left, out RectangleF right)
		{
			RectangleF caption = node.GetNodeCaptionIconBounds(node.GetCenter());
			float size = node.GetCaptionIconSize();
			RectangleF bounds = node.GetLocalBounds();
			float captionHeight = Math.Min(node.CaptionHeight, bounds.Height);
			size = Math.Max(0, Math.Min(size, captionHeight));
			float y = bounds.Y + (captionHeight - size) / 2;

			// The caption area is sized for the widest title plus the icons, so the buttons at
			// its two ends never cover the title.
			left = new RectangleF(caption.X, y, size, size);
			right = new RectangleF(caption.Right - size, y, size, size);
		}

		/// <summary>
		/// Tells whether the node can show a previous or a next page.
		/// </summary>
		internal static void GetEnabledState(PagedContainerNode node, out bool previous, out bool next)
		{
			int index = node.Pages.IndexOf(node.CurrentPage);
			previous = index > 0;
			next = index >= 0 && index < node.Pages.Count - 1;
		}

		public override void Draw(IGraphics graphics)
		{
			PagedContainerNode node = Node;
			if (node.Pages.Count == 0)
				return;

			RectangleF left, right;
			GetButtonRects(node, out left, out right);
			if (left.Width <= 0 || left.Height <= 0)
				return;

			PageIconRenderer renderer = Renderers.PageIconRenderer;
			if (renderer != null && renderer.DrawIcons(node, graphics, left, right))
				return;

			bool previous, next;
			GetEnabledState(node, out previous, out next);
			DrawArrow(graphics, left, true, previous);
			DrawArrow(graphics, right, false, next);
		}

		/// <summary>
		/// Draws a triangle pointing left or right, black when the button is enabled and gray
		/// otherwise.
		/// </summary>
		private static void DrawArrow(IGraphics graphics, RectangleF rect, bool pointsLeft, bool enabled)
		{
			float inset = rect.Width / 5;
#if MAUI
			RectangleF r = rect.Inflate(-inset, -inset);
#else
			RectangleF r = RectangleF.Inflate(rect, -inset, -inset);
#endif
			PointF[] points = pointsLeft ?
				new PointF[] { new PointF(r.Left, r.Top + r.Height / 2), new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom) } :
				new PointF[] { new PointF(r.Right, r.Top + r.Height / 2), new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top) };

			using (GraphicsPath path = new GraphicsPath())
			using (GdiSolidBrush brush = new GdiSolidBrush(
				enabled ? Color.Black : Color.FromArgb(160, 160, 160)))
			{
				path.AddPolygon(points);
				graphics.FillPath(brush, path);
			}
		}

		/// <summary>
		/// The buttons lie inside the node's caption, so the node's own repaint area covers them.
		/// </summary>
		public override void AddToRepaintRect(ref RectangleF rect)
		{
		}

		/// <summary>
		/// Shows the previous page when the left button is clicked and the next page when the
		/// right button is.
		/// </summary>
		public override void OnClick(PointF point)
		{
			PagedContainerNode node = Node;
			RectangleF left, right;
			GetButtonRects(node, out left, out right);
			int index = node.Pages.IndexOf(node.CurrentPage);

			if (left.Contains(point) && index > 0)
				node.SetCurrentItem(index - 1);
			else if (right.Contains(point) && index >= 0 && index < node.Pages.Count - 1)
				node.SetCurrentItem(index + 1);
		}

		public override bool HitTest(PointF pt)
		{
			PagedContainerNode node = Node;
			if (node.Pages.Count == 0)
				return false;
			RectangleF left, right;
			GetButtonRects(node, out left, out right);
			return left.Contains(pt) || right.Contains(pt);
		}

		public override bool SupportClipping()
		{
			return true;
		}
	}
}
