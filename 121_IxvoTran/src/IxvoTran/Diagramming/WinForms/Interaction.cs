/*
 * Drives mouse gestures on a diagram view. The view calls OnMouseDown, OnMouseMove and OnMouseUp
 * on an Interaction with positions in device coordinates, and calls CancelDrag to abort. The base
 * class ignores these events and only holds the view. Label and manipulator interactions convert
 * each position to document coordinates and pass it to their target. Lane header resizing works
 * differently: during the drag it draws a guide line over the view's initial picture, and it
 * changes the lane grid only when the left button is released.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Drawing;
using Pen = System.Drawing.Pen;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents a user interaction such as moving item handle or creating a link between two shapes.
	/// </summary>
	public class Interaction
	{
		private DiagramView diagramView;

		protected internal Interaction(DiagramView diagramView)
		{
			this.diagramView = diagramView;
		}

		/// <summary>
		/// Processes MouseDown event of the diagram view.
		/// </summary>
		/// <param name="mousePosition">Mouse position in device coordinates.</param>
		/// <param name="mouseButton">Mouse button being pressed.</param>
		protected internal virtual void OnMouseDown(Point mousePosition, MouseButtons mouseButton)
		{
		}

		/// <summary>
		/// Processes MouseMove event of the diagram view.
		/// </summary>
		/// <param name="mousePosition">Mouse position in device coordinates.</param>
		protected internal virtual void OnMouseMove(Point mousePosition)
		{
		}

		/// <summary>
		/// Processes MouseUp event of the diagram view.
		/// </summary>
		/// <param name="mousePosition">Mouse position in device coordinates.</param>
		/// <param name="mouseButton">Released mouse button.</param>
		protected internal virtual void OnMouseUp(Point mousePosition, MouseButtons mouseButton)
		{
		}

		internal virtual bool CanStartDrag()
		{
			return true;
		}

		protected internal virtual void CancelDrag()
		{
		}

		protected DiagramView DiagramView
		{
			get
			{
				return diagramView;
			}
		}
	}

	internal class ItemLabelInteraction : Interaction
	{
		ItemLabel label;

		protected internal ItemLabelInteraction(
			DiagramView diagramView,
			ItemLabel label)
			: base(diagramView)
		{
			this.label = label;
		}

		protected internal override void OnMouseDown(Point mousePosition, MouseButtons mouseButton)
		{
			PointF pos = DiagramView.ClientToDoc(mousePosition);
			label.OnMouseDown(pos);
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			PointF pos = DiagramView.ClientToDoc(mousePosition);
			label.OnMouseMove(pos);

			// Invalidate only schedules a repaint, whereas ManipulatorInteraction calls Refresh to
			// repaint at once.
			DiagramView.Invalidate();

			// update mouse cursor
			CursorHint hint = label.SetMouseCursor(pos);
			// A default hint leaves the current cursor as it is instead of resetting it.
			if (hint != CursorHint.CursorDefault)
			{
				DiagramView.Cursor =
					DiagramView.GetCursor(hint);
			}
		}

		protected internal override void OnMouseUp(Point mousePosition, MouseButtons mouseButton)
		{
			PointF pos = DiagramView.ClientToDoc(mousePosition);
			label.OnMouseUp(pos);
		}

		protected internal override void CancelDrag()
		{
			label.Cancel();
		}
	}

	internal class LaneHeaderResizeInteraction : Interaction
	{
		/// <summary>
		/// Set in document coordinates on mouse down; OnMouseUp measures the drag distance from
		/// this point.
		/// </summary>
		private PointF mouseDownPos;
		private Lanes.Header header;
		/// <summary>
		/// True when a vertical boundary is dragged, which changes widths and draws a vertical
		/// guide line; false when heights change and the guide line is horizontal.
		/// </summary>
		private bool rowHeaderResizing;
		private SizeF offset;
		private RectangleF headerBounds;

		protected internal LaneHeaderResizeInteraction(DiagramView diagramView, Lanes.Header header, bool rowResizing, RectangleF headerBounds)
			: base(diagramView)
		{
			this.header = header;
			this.rowHeaderResizing = rowResizing;
			this.offset = SizeF.Empty;
			this.mouseDownPos = PointF.Empty;
			this.headerBounds = headerBounds;
		}

		protected internal override void OnMouseDown(Point mousePosition, MouseButtons mouseButton)
		{
			mouseDownPos = DiagramView.ClientToDoc(mousePosition);

			DiagramView.Diagram.LaneGrid.RaiseHeaderStartResizing(
				header, rowHeaderResizing, !rowHeaderResizing);

			// This is the distance from the pointer to the header's bottom-right corner, so the
			// guide line sits on the header edge rather than under the pointer. For example, a
			// right edge at 100 and a click at 103 give an offset of 3, so a pointer at 150 draws
			// the line at 147.
			this.offset = new SizeF(
				mouseDownPos.X - headerBounds.Right,
				mouseDownPos.Y - headerBounds.Bottom);

			DiagramView.PrepareInteractiveMode();
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			IxvoTran.Drawing.GdiGraphics gu =
				DiagramView.GetDeviceGraphics();
			DiagramView.DrawFrame(gu);

			PointF pos = Utilities.DeviceToDoc(gu, mousePosition.X, mousePosition.Y);

			// Each move is built in an off-screen bitmap as the saved initial picture, then the
			// frame, then the guide line, and is then copied to the screen in one DrawImage call.
			Bitmap bmp = new Bitmap(
				DiagramView.ClientRectangle.Width, DiagramView.ClientRectangle.Height, gu.Graphics);
			IGraphics g = new GdiGraphics(Graphics.FromImage(bmp));
			g.SmoothingMode = DiagramView.SmoothingMode;
			g.TextRenderingHint = DiagramView.TextRenderingHint;

			g.DrawImage(
				DiagramView.InitialPicture,
				DiagramView.ClientRectangle,
				DiagramView.ClientRectangle,
				GraphicsUnit.Pixel);

			DiagramView.DrawFrame(g);

			RectangleF rcDoc = Utilities.DeviceToDoc(gu, DiagramView.ClientRectangle);

			Pen pen = Utilities.NewPen(Color.Black, 0, gu);

			// The guide line spans the whole visible document area, at the pointer position
			// shifted back by the offset taken on mouse down.
			if (!rowHeaderResizing)
			{
				g.DrawLine(pen, rcDoc.Left, pos.Y - offset.Height, rcDoc.Right, pos.Y - offset.Height);
			}
			else
			{
				g.DrawLine(pen, pos.X - offset.Width, rcDoc.Top, pos.X - offset.Width, rcDoc.Bottom);
			}

			pen.Dispose();

			DiagramView.ReleaseIfExternal(gu);
			DiagramView.ReleaseIfExternal(g);

			// When either scroll bar is shown, this fills the corner square where the two bars
			// meet, because the bitmap covers the whole client rectangle.
			if (DiagramView.HScrollBar != null &&
				DiagramView.VScrollBar != null)
			{
				if (DiagramView.HScrollBar.Visible ||
					DiagramView.VScrollBar.Visible)
				{
					g.FillRectangle(
						SystemBrushes.ScrollBar,
						DiagramView.ClientRectangle.Right - DiagramView.VScrollBar.Width,
						DiagramView.ClientRectangle.Bottom - DiagramView.HScrollBar.Height,
						DiagramView.VScrollBar.Width,
						DiagramView.HScrollBar.Height);
				}
			}

			gu.DrawImage(
				bmp,
				DiagramView.ClientRectangle,
				DiagramView.ClientRectangle,
				GraphicsUnit.Pixel);

			((IDisposable)g).Dispose();
			bmp.Dispose();
			gu.Dispose();
		}

		protected internal override void OnMouseUp(Point pos, MouseButtons mouseButton)
		{
			// Only a left-button release changes headers; any other button just repaints the
			// initial picture over the view.
			if (mouseButton == MouseButtons.Left)
			{
				PointF e = DiagramView.ClientToDoc(pos);

				// Holding Control inserts a new header after the dragged one instead of resizing
				// it.
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					Lanes.Header newHeader = null;

					if (!rowHeaderResizing)
					{
						float dy = e.Y - mouseDownPos.Y;
						// Dragging forward gives the new header the dragged distance as its size
						// and leaves the original header unchanged.
						if (dy > 0)
						{
							newHeader = DiagramView.Diagram.LaneGrid.InsertAfter(header);
							newHeader.Height = dy;
						}
						else
						{
							// Dragging backward takes the new header's size from the original,
							// clamped so the original never goes below zero. For example, a height
							// of 30 with dy of -50 clamps dy to -30, so the new header gets 30 and
							// the original gets 0.
							if (header.Height + dy < 0)
							{
								dy = -header.Height;
							}

							newHeader = DiagramView.Diagram.LaneGrid.InsertAfter(header);
							newHeader.Height = -dy;
							header.Height += dy;
						}
					}
					else
					{
						// The same rules as the height case above, applied along X to widths.
						float dx = e.X - mouseDownPos.X;
						if (dx > 0)
						{
							newHeader = DiagramView.Diagram.LaneGrid.InsertAfter(header);
							newHeader.Width = dx;
						}
						else
						{
							if (header.Width + dx < 0)
							{
								dx = -header.Width;
							}

							newHeader = DiagramView.Diagram.LaneGrid.InsertAfter(header);
							newHeader.Width = -dx;
							header.Width += dx;
						}
					}

					DiagramView.Diagram.LaneGrid.RaiseHeaderAdded(newHeader);
				}
				else
				{
					if (!rowHeaderResizing)
					{
						float dy = e.Y - mouseDownPos.Y;
						// A row header's height changes alone, while a column header's height
						// change is applied to its whole level through the lane grid.
						if (header.IsRowHeader)
						{
							header.Height += dy;
						}
						else
						{
							int level = DiagramView.Diagram.LaneGrid.GetHeaderLevel(header);
							DiagramView.Diagram.LaneGrid.ResizeColumnHeaderHeights(
								level, dy);
						}
					}
					else
					{
						float dx = e.X - mouseDownPos.X;
						// A column header's width changes alone, while a row header's width change
						// is applied to its whole level.
						if (header.IsColumnHeader)
						{
							header.Width += dx;
						}
						else
						{
							int level = DiagramView.Diagram.LaneGrid.GetHeaderLevel(header);
							DiagramView.Diagram.LaneGrid.ResizeRowHeaderWidths(level, dx);
						}
					}

					DiagramView.Diagram.LaneGrid.RaiseHeaderResized(
						header, rowHeaderResizing, !rowHeaderResizing);
				}
			}
			else
			{
				Graphics g = DiagramView.CreateGraphics();
				g.DrawImage(
					DiagramView.InitialPicture,
					DiagramView.ClientRectangle,
					DiagramView.ClientRectangle,
					GraphicsUnit.Pixel);
				g.Dispose();
			}

			// Reached on every release, whatever the button or Control state.
			DiagramView.Diagram.Invalidate(DiagramView, RectangleF.Empty);
		}
	}

	internal class ManipulatorInteraction : Interaction
	{
		Manipulators.Manipulator manipulator;

		protected internal ManipulatorInteraction(
			DiagramView diagramView,
			Manipulators.Manipulator manip)
			: base(diagramView)
		{
			manipulator = manip;
		}

		protected internal override void OnMouseDown(Point mousePosition, MouseButtons mouseButton)
		{
			PointF pos = DiagramView.ClientToDoc(mousePosition);
			manipulator.OnMouseDown(pos);
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			PointF pos = DiagramView.ClientToDoc(mousePosition);
			manipulator.OnMouseMove(pos);

			// Refresh repaints immediately, so the manipulator's new state is on screen before the
			// cursor is updated.
			DiagramView.Refresh();

			// update mouse cursor
			CursorHint hint = manipulator.SetMouseCursor(pos);
			if (hint != CursorHint.CursorDefault)
			{
				DiagramView.Cursor =
					DiagramView.GetCursor(hint);
			}
		}

		protected internal override void OnMouseUp(Point mousePosition, MouseButtons mouseButton)
		{
			PointF pos = DiagramView.ClientToDoc(mousePosition);
			manipulator.OnMouseUp(pos);
		}

		protected internal override void CancelDrag()
		{
			manipulator.Cancel();
		}
	}
}
