/*
 * Arranges, paints and hit-tests timed items in a timetable. Process sets up the shared ItemLayout
 * from timetable and item settings, arranges the items, then widens each result by one pixel
 * across the time axis. PaintItems first stores a span-mask strip in spanMaskRect, which
 * DrawItemSpan reads later, so that strip must be set before spans are drawn. PaintItems then
 * draws spans, shadows, items and overflow cues in that order. HitTestItem and DrawItem share a
 * geometry: a move band along the leading edge and, for selected items, resize bands just outside
 * the start and end edges. HitTestItem also turns a resize-band hit into a date aligned to the
 * timetable's cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal class TimetableItemLayout : ItemRenderer
{
	public TimetableItemLayout(
		Calendar calendar,
		Orientation orientation) :
		base(calendar, orientation, false)
	{
	}

	protected override IList<ItemLayout2<ScheduledItemEntry>> Process(
		IList<ScheduledItemEntry> source,
		IList<CellItem> dates,
		bool enableSnapping,
		bool isRenderPass)
	{
		if (dates.Count == 0)
			return null;

		TimetableSettings tSettings =
			this.Calendar.TimetableSettings;

		ItemSettings iSettings = this.Calendar.ItemSettings;

		if (iSettings.ItemsVisible != State.Enabled)
			return null;

		if (Processor is ItemLayout)
		{
			ItemLayout processor =
				Processor as ItemLayout;

			processor.EnableCollisions =
				(tSettings.EnableCollisions == State.Enabled);

			processor.FixedItemSize = false;

			// All-day items are arranged in this layout only when EnableDayItems is disabled.
			// Otherwise they are left out here.
			processor.ProcessAllDayItems =
				(tSettings.EnableDayItems == State.Disabled);

			processor.ProcessNonAllDayItems = true;
			processor.RightToLeft = this.Calendar.IsRightToLeft;
			processor.SelectedLast = isRenderPass;
			// Unlike the all-day layout, snapping follows the caller's argument, and the scroll
			// offset and both the minimum and maximum item size come from settings.
			processor.EnableSnapping = enableSnapping;
			processor.ItemScroll = Calendar.ItemScroll;
			processor.ItemSize = iSettings.Size;
			processor.ItemSpacing = iSettings.Spacing;
			processor.MinItemSize = tSettings.MinItemSize;
			processor.MaxItemSize = tSettings.MaxItemSize;
		}

		IList<ItemLayout2<ScheduledItemEntry>> layout = Processor.ArrangeItems(
			source,
			dates);

		if (layout == null)
			return null;

		// Each bound grows by one pixel toward its leading edge on the axis across time. For
		// example, vertical bounds with X=10 and Width=50 become X=9 and Width=51.
		for (int i = 0; i < layout.Count; i++)
		{
			ItemLayout2<ScheduledItemEntry> ib = layout[i];
			RectangleF bounds = ib.Bounds;

			if (Orientation == Orientation.Vertical)
			{
				bounds.X -= 1;
				bounds.Width += 1;
			}
			else
			{
				bounds.Y -= 1;
				bounds.Height += 1;
			}

			ib.Bounds = bounds;
		}

		return layout;
	}

	public override void PaintItems(
		Painter p,
		IList<ScheduledItemEntry> source,
		IList<CellItem> dates,
		bool enableSnapping,
		RenderContext mode)
	{
		Calendar calendar = Calendar;
		Orientation orientation = this.Orientation;
		TimetableSettings tSettings = calendar.TimetableSettings;

		// The union of every cell's render bounds is built, starting from the first cell.
		Rectangle bounds = dates[0].RenderBounds;

		foreach (CellItem ds in dates)
		{
			Rectangle dsr = ds.RenderBounds;
			bounds = Rectangle.Union(bounds, dsr);
		}

		if (orientation == Orientation.Vertical)
		{
			// The span mask is a strip ColumnBandSize-1 thick along the leading edge of the union,
			// clamped to the union's size. For example, a ColumnBandSize of 6 gives a 5-pixel-wide
			// strip in vertical orientation.
			this.spanMaskRect = bounds;
			this.spanMaskRect.Width = tSettings.ColumnBandSize - 1;

			if (this.spanMaskRect.Width > bounds.Width)
				this.spanMaskRect.Width = bounds.Width;
		}
		else
		{
			this.spanMaskRect = bounds;
			this.spanMaskRect.Height = tSettings.ColumnBandSize - 1;

			if (this.spanMaskRect.Height > bounds.Height)
				this.spanMaskRect.Height = bounds.Height;
		}

		// Passing true as the render-pass flag makes the processor arrange selected items last.
		IList<ItemLayout2<ScheduledItemEntry>> items = Process(
			source,
			dates,
			enableSnapping,
			true);

		if (items == null)
			return;

		calendar.BeginRender();

		// Spans are drawn under shadows and shadows under items. Shadows are skipped when
		// printing. Overflow cues are drawn per cell after EndRender.
		if (tSettings.ShowItemSpans == State.Enabled)
		{
			foreach (ItemLayout2<ScheduledItemEntry> ib in items)
				DrawItemSpan(p, ib);
		}

		if (!mode.IsPrinting)
		{
			foreach (ItemLayout2<ScheduledItemEntry> ib in items)
				DrawItemShadow(p, ib);
		}

		foreach (ItemLayout2<ScheduledItemEntry> ib in items)
			PaintItem(p, ib, mode.FillBrush);

		calendar.EndRender();

		foreach (CellItem ds in dates)
			DrawOverflowCues(p, ds);
	}

	protected override bool HitTestItem(
		Point p,
		HitTestContext res,
		ItemLayout2<ScheduledItemEntry> ib)
	{
		TimetableSettings ts = Calendar.TimetableSettings;
		ItemSettings itemSettings = Calendar.ItemSettings;
		Item item = ib.Item.Item;
		Rectangle ibounds = ib.RenderBounds;

		// A selected item's hit area is extended by ResizeBandSize at the edges where it starts or
		// ends here. In right-to-left horizontal layout the start edge is on the right, so only
		// Width grows. The end edge is on the left, so X moves left.
		if (Calendar.ItemSelection.Contains(item))
		{
			if (ib.StartsHere)
			{
				if (Orientation == Orientation.Vertical)
				{
					ibounds.Y -= itemSettings.ResizeBandSize;
					ibounds.Height += itemSettings.ResizeBandSize;
				}
				else
				{
					if (Calendar.IsRightToLeft)
						ibounds.Width += itemSettings.ResizeBandSize;
					else
					{
						ibounds.X -= itemSettings.ResizeBandSize;
						ibounds.Width += itemSettings.ResizeBandSize;
					}
				}
			}

			if (ib.EndsHere)
			{
				if (Orientation == Orientation.Vertical)
					ibounds.Height += itemSettings.ResizeBandSize;
				else
				{
					if (Calendar.IsRightToLeft)
					{
						ibounds.X -= itemSettings.ResizeBandSize;
						ibounds.Width += itemSettings.ResizeBandSize;
					}
					else
						ibounds.Width += itemSettings.ResizeBandSize;
				}
			}
		}

		if (!ibounds.Contains(p))
			return false;

		// The result gets the item and its extended bounds before the zone is classified. A point
		// outside these bounds reports no hit.
		res.Item = item;
		res.ItemBounds = ibounds;

		// Resize and move bands are treated as at least 5 pixels for hit testing, even if the
		// settings are smaller.
		int resizeBandSize = Math.Max(itemSettings.ResizeBandSize, 5);
		// Offsets are measured from the timetable's StartTime, given in minutes. startPad is how
		// far the start lies into its cell, and endPad is how far the end lies from the next cell
		// boundary. For example, with CellTime 30 minutes, StartTime 0 and start 9:10, startPad is
		// 10 minutes, so a start hit reports 9:00. An end exactly at 10:30 gives endPad 30 minutes
		// and reports 10:30 minus one tick, which is inside the last cell.
		TimeSpan offset = TimeSpanFactory.FromMinutes(ts.StartTime);
		TimeSpan startOffset = item.StartTime.TimeOfDay - offset;
		TimeSpan endOffset = item.EndTime.TimeOfDay - offset;

		long startPad = startOffset.Ticks % ts.CellTime.Ticks;
		long endPad = endOffset.Ticks % ts.CellTime.Ticks;
		endPad = ts.CellTime.Ticks - endPad;

		if (Orientation == Orientation.Vertical)
		{
			// In vertical layout the top band resizes the start and the bottom band resizes the
			// end. Each band is resizeBandSize pixels inside the extended bounds and requires the
			// matching Allow flag.
			if (ib.StartsHere &&
				ibounds.Top <= p.Y && p.Y <= ibounds.Top + resizeBandSize - 1 &&
				item.AllowChangeStart)
			{
				res.Date = item.StartTime - new TimeSpan(startPad);
				res.Result |= HitTestResult.ItemStartResizeBand;
			}

			if (ib.EndsHere &&
				ibounds.Bottom - (resizeBandSize - 1) <= p.Y && p.Y <= ibounds.Bottom &&
				item.AllowChangeEnd)
			{
				res.Date = item.EndTime -
					new TimeSpan(ts.CellTime.Ticks - endPad + 1);

				res.Result |= HitTestResult.ItemEndResizeBand;
			}
		}
		else
		{
			// In horizontal right-to-left layout the left edge belongs to the item's end and the
			// right edge to its start, so the resulting flags and dates are swapped.
			if (ib.StartsHere &&
				ibounds.Left <= p.X && p.X <= ibounds.Left + resizeBandSize - 1)
			{
				if (Calendar.IsRightToLeft)
				{
					if (item.AllowChangeEnd)
					{
						res.Date = item.EndTime -
							new TimeSpan(ts.CellTime.Ticks - endPad + 1);

						res.Result |= HitTestResult.ItemEndResizeBand;
					}
				}
				else if (item.AllowChangeStart)
				{
					res.Date = item.StartTime - new TimeSpan(startPad);
					res.Result |= HitTestResult.ItemStartResizeBand;
				}
			}

			if (ib.EndsHere &&
				ibounds.Right - (resizeBandSize - 1) <= p.X && p.X <= ibounds.Right)
			{
				if (Calendar.IsRightToLeft)
				{
					if (item.AllowChangeStart)
					{
						res.Date = item.StartTime - new TimeSpan(startPad);
						res.Result |= HitTestResult.ItemStartResizeBand;
					}
				}
				else if (item.AllowChangeEnd)
				{
					res.Date = item.EndTime -
						new TimeSpan(ts.CellTime.Ticks - endPad + 1);

					res.Result |= HitTestResult.ItemEndResizeBand;
				}
			}
		}

		int moveBandSize = Math.Max(itemSettings.MoveBandSize, 5);

		// The move band is checked only when no resize band was hit. It is the leading strip
		// moveBandSize pixels thick; elsewhere the hit counts as the surface. Items that cannot
		// move get ItemNoAdjustFlag instead.
		if ((res.Result & HitTestResult.ItemStartResizeBand) == 0 &&
			(res.Result & HitTestResult.ItemEndResizeBand) == 0)
		{
			if (item.AllowMove)
			{
				if (Orientation == Orientation.Vertical)
				{
					if (ibounds.Left <= p.X && p.X <= ibounds.Left + moveBandSize)
						res.Result |= HitTestResult.ItemMoveBand;
					else
						res.Result |= HitTestResult.ItemSurface;
				}
				else
				{
					if (ibounds.Top <= p.Y && p.Y <= ibounds.Top + moveBandSize)
						res.Result |= HitTestResult.ItemMoveBand;
					else
						res.Result |= HitTestResult.ItemSurface;
				}
			}
			else
				res.Result |= HitTestResult.ItemNoAdjustFlag;
		}

		// ItemBoundsNoBands starts again from the unextended render bounds and drops the move band
		// strip from the leading side.
		Rectangle ibounds2 = ib.RenderBounds;

		if (Orientation == Orientation.Vertical)
		{
			ibounds2.X += moveBandSize;
			ibounds2.Width -= moveBandSize;
		}
		else
		{
			ibounds2.Y += moveBandSize;
			ibounds2.Height -= moveBandSize;
		}

		res.ItemBoundsNoBands = ibounds2;
		res.ShouldStop = true;
		return true;
	}

	public override bool FindItemBounds(
		Item item,
		IList<ScheduledItemEntry> source,
		IList<CellItem> dates,
		bool enableSnapping,
		ref Rectangle itemBounds)
	{
		// When the base finds the item, its bounds are trimmed by the unclamped MoveBandSize on
		// the leading side, so the result excludes the move band.
		bool isItem = base.FindItemBounds(
			item,
			source,
			dates,
			enableSnapping,
			ref itemBounds);

		if (isItem)
		{
			int moveBand = this.Calendar.ItemSettings.MoveBandSize;

			if (Orientation == Orientation.Vertical)
			{
				itemBounds.X += moveBand;
				itemBounds.Width -= moveBand;
			}
			else
			{
				itemBounds.Y += moveBand;
				itemBounds.Height -= moveBand;
			}
		}

		return isItem;
	}

	protected override Rectangle GetOptimizedBounds(
		Rectangle renderBounds,
		Item item,
		ItemLayout2<ScheduledItemEntry> ib)
	{
		Rectangle bounds = renderBounds;

		// Selected items grow by ResizeBandSize before their start edge and after their end edge,
		// so the resize bands drawn outside the item fall inside the returned area.
		if (Calendar.ItemSelection.Contains(item))
		{
			int resizeBand = Calendar.ItemSettings.ResizeBandSize;

			if (Orientation == Orientation.Vertical)
			{
				if (ib.StartsHere)
				{
					bounds.Y -= resizeBand;
					bounds.Height += resizeBand;
				}

				if (ib.EndsHere)
					bounds.Height += resizeBand;
			}
			else
			{
				if (ib.StartsHere)
				{
					bounds.X -= resizeBand;
					bounds.Width += resizeBand;
				}

				if (ib.EndsHere)
					bounds.Width += resizeBand;
			}
		}

		return bounds;
	}

	protected override void DrawItem(
		Painter p,
		ItemLayout2<ScheduledItemEntry> ib,
		Rectangle bounds,
		IxvoTran.Drawing.Brush fill)
	{
		IxvoTran.Drawing.IGraphics g = p.Target;

		Item item = ib.Item.Item;
		Style style = GetItemStyle(item);
		Calendar calendar = Calendar;
		Orientation orientation = this.Orientation;
		TimetableSettings tSettings = calendar.TimetableSettings;
		ItemSettings iSettings = calendar.ItemSettings;

		// Calc selection rectangles
		bool selected = calendar.ItemSelection.Contains(item);

		Rectangle moveBand = Rectangle.Empty;
		Rectangle resizeStartBand = Rectangle.Empty;
		Rectangle resizeEndBand = Rectangle.Empty;

		// Bands are derived from bounds one pixel smaller in each direction. The pixel is added
		// back before base.DrawItem receives what remains after the move band.
		bounds.Width -= 1;
		bounds.Height -= 1;

		if (selected)
		{
			int resizeBandSize = iSettings.ResizeBandSize;

			if (orientation == Orientation.Vertical)
			{
				// The start band sits just before the start edge and the end band just after the
				// bottom edge. For example, bounds with Y=100 and Height 40 (39 after the trim)
				// and a band size of 5 give a start band at Y=95, H=5 and an end band at Y=139,
				// H=5.
				if (ib.StartsHere)
				{
					resizeStartBand = bounds;
					resizeStartBand.Y -= resizeBandSize;
					resizeStartBand.Height = resizeBandSize;
				}

				if (ib.EndsHere)
				{
					resizeEndBand = bounds;
					resizeEndBand.Y = resizeEndBand.Bottom;
					resizeEndBand.Height = resizeBandSize;
				}
			}
			else
			{
				if (ib.StartsHere)
				{
					resizeStartBand = bounds;
					resizeStartBand.X -= resizeBandSize;
					resizeStartBand.Width = resizeBandSize;
				}

				if (ib.EndsHere)
				{
					resizeEndBand = bounds;
					resizeEndBand.X = resizeEndBand.Right;
					resizeEndBand.Width = resizeBandSize;
				}
			}
		}

		// The move band is the leading strip MoveBandSize thick, and the content area is shifted
		// past it. For example, X=20 and Width 80 (79 after the trim) with MoveBandSize 6 give a
		// band at X=20, W=6 and content at X=26 with W=73, which becomes 74 after the pixel is
		// restored.
		if (orientation == Orientation.Vertical)
		{
			moveBand = bounds;
			moveBand.Width = iSettings.MoveBandSize;

			bounds.X += iSettings.MoveBandSize;
			bounds.Width -= iSettings.MoveBandSize;
		}
		else
		{
			moveBand = bounds;
			moveBand.Height = iSettings.MoveBandSize;

			bounds.Y += iSettings.MoveBandSize;
			bounds.Height -= iSettings.MoveBandSize;
		}

		bounds.Width += 1;
		bounds.Height += 1;

		// Paint item

		base.DrawItem(p, ib, bounds, fill);

		// The pen and brush are created on each call with the style's colors and disposed at the
		// end.
		Pen linePen = new Pen(style.LineColor);
		var fillBrush = new System.Drawing.SolidBrush(style.FillColor);

		if (!item.HideAdornments)
		{
			// The move band is filled white, then overlaid either with a triangle for a
			// zero-length item or with the item's time extent via DrawItemChunk.
			g.FillRectangle(ScheduleHelpers.WhiteBrush, moveBand);

			// triangleW starts as the band's thickness and is capped so that padding plus triangle
			// fits the band's length, never below 0. For example, a vertical band 6 wide and 4
			// tall with padding 3 gives triangleW 1.
			if (item.StartTime == item.EndTime)
			{
				Point[] triangle = null;
				var padding = tSettings.ShowPadding == State.Disabled ? 0 : ib.StartPadding;

				if (orientation == Orientation.Vertical)
				{
					int triangleW = moveBand.Width;

					if (padding + triangleW > moveBand.Height)
						triangleW = moveBand.Height - padding;

					if (triangleW < 0)
						triangleW = 0;

					int ibTop = moveBand.Top;

					// Without padding display, the triangle is anchored at the band's edge.
					triangle = new Point[]
							{
								new Point(moveBand.Left, ibTop + padding),
								new Point(moveBand.Right, ibTop + padding),
								new Point(moveBand.Right, ibTop + padding + triangleW)
							};
				}
				else
				{
					int triangleW = moveBand.Height;

					if (triangleW + padding > moveBand.Width)
						triangleW = moveBand.Width - padding;

					if (triangleW < 0)
						triangleW = 0;

					// In right-to-left layout the triangle is anchored on the band's right edge
					// and grows leftward.
					if (calendar.IsRightToLeft)
					{
						int ibRight = moveBand.Right;

						triangle = new Point[]
								{
									new Point(ibRight - padding, moveBand.Top),
									new Point(ibRight - padding, moveBand.Bottom),
									new Point(ibRight - (padding + triangleW), moveBand.Bottom)
								};
					}
					else
					{
						int ibLeft = moveBand.Left;

						triangle = new Point[]
								{
									new Point(ibLeft + padding, moveBand.Top),
									new Point(ibLeft + padding, moveBand.Bottom),
									new Point(ibLeft + padding + triangleW, moveBand.Bottom)
								};
					}
				}

				g.FillPolygon(fillBrush, triangle);
				g.DrawPolygon(linePen, triangle);
			}
			else
				DrawItemChunk(g, ib, moveBand, fillBrush, linePen);

			g.DrawRectangle(linePen, moveBand);

			// Custom-draw hooks receive the item's index in Schedule.Items, its start date, its
			// start and end times of day, and an empty text.
			if (calendar.HasCustomItemDrawer(item))
			{
				int itemIndex = calendar.Schedule.Items.IndexOf(item);
				TimeSpan start = item.StartTime.TimeOfDay;
				TimeSpan end = item.EndTime.TimeOfDay;

				calendar.RaiseCustomDrawElement(
					CustomDrawElements.ItemMoveBand,
					style,
					moveBand,
					"",
					g,
					itemIndex,
					item.StartTime.Date,
					start,
					end,
					item);
			}

			// Resize bands are painted only for selected items, filled with the item's fill color
			// and outlined with its line color.
			if (selected)
			{
				if (ib.StartsHere)
				{
					g.FillRectangle(fillBrush, resizeStartBand);
					g.DrawRectangle(linePen, resizeStartBand);

					if (calendar.HasCustomItemDrawer(item))
					{
						int itemIndex = calendar.Schedule.Items.IndexOf(item);
						TimeSpan start = item.StartTime.TimeOfDay;
						TimeSpan end = item.EndTime.TimeOfDay;

						calendar.RaiseCustomDrawElement(
							CustomDrawElements.ItemStartResizeBand,
							style,
							resizeStartBand,
							"",
							g,
							itemIndex,
							item.StartTime.Date,
							start,
							end,
							item);
					}
				}

				if (ib.EndsHere)
				{
					g.FillRectangle(fillBrush, resizeEndBand);
					g.DrawRectangle(linePen, resizeEndBand);

					if (calendar.HasCustomItemDrawer(item))
					{
						int itemIndex = calendar.Schedule.Items.IndexOf(item);
						TimeSpan start = item.StartTime.TimeOfDay;
						TimeSpan end = item.EndTime.TimeOfDay;

						calendar.RaiseCustomDrawElement(
							CustomDrawElements.ItemEndResizeBand,
							style,
							resizeEndBand,
							"",
							g,
							itemIndex,
							item.StartTime.Date,
							start,
							end,
							item);
					}
				}
			}
		}

		fillBrush.Dispose();
		linePen.Dispose();
	}

	/// <summary>
	/// The span's cross-axis position and thickness come from spanMaskRect, which PaintItems sets,
	/// and its extent along time comes from the item's render bounds. It is filled without an
	/// outline.
	/// </summary>
	private void DrawItemSpan(Painter p, ItemLayout2<ScheduledItemEntry> ib)
	{
		Orientation orientation = Orientation;
		Item item = ib.Item.Item;
		Rectangle bounds = ib.RenderBounds;

		Rectangle maskBounds = Rectangle.Empty;

		if (orientation == Orientation.Vertical)
		{
			maskBounds = new Rectangle(
				this.spanMaskRect.X,
				bounds.Y,
				this.spanMaskRect.Width,
				bounds.Height);
		}
		else
		{
			maskBounds = new Rectangle(
				bounds.X,
				this.spanMaskRect.Y,
				bounds.Width,
				this.spanMaskRect.Height);
		}

		Style style = GetItemStyle(item);
		var brush = new System.Drawing.SolidBrush(style.FillColor);

		DrawItemChunk(p.Target, ib, maskBounds, brush, null);

		brush.Dispose();
	}

	/// <summary>
	/// When ShowPadding is enabled, StartPadding and EndPadding are cut from the rectangle along
	/// the time axis. In right-to-left horizontal layout, EndPadding is cut from the left. For
	/// example, Y=100, Height 60, start 10 and end 5 give Y=110, Height 45.
	/// </summary>
	private void DrawItemChunk(
		IxvoTran.Drawing.IGraphics graphics,
		ItemLayout2<ScheduledItemEntry> ib,
		Rectangle bounds,
		System.Drawing.Brush fillBrush,
		Pen linePen)
	{
		Calendar calendar = Calendar;
		Orientation orientation = this.Orientation;

		Rectangle itemBounds = bounds;
		int startPad = ib.StartPadding;
		int endPad = ib.EndPadding;

		if (calendar.TimetableSettings.ShowPadding == State.Enabled)
		{
			if (orientation == Orientation.Vertical)
			{
				itemBounds.Y += startPad;
				itemBounds.Height -= startPad + endPad;
			}
			else
			{
				if (calendar.IsRightToLeft)
				{
					itemBounds.X += endPad;
					itemBounds.Width -= startPad + endPad;
				}
				else
				{
					itemBounds.X += startPad;
					itemBounds.Width -= startPad + endPad;
				}
			}
		}

		graphics.FillRectangle(fillBrush, itemBounds);

		if (linePen != null)
			graphics.DrawRectangle(linePen, itemBounds);
	}

	/// <summary>
	/// This strip is written by PaintItems and read by DrawItemSpan during the same paint.
	/// </summary>
	private Rectangle spanMaskRect;

	protected override CustomDrawElements CustomDrawElement
	{
		get
		{
			return CustomDrawElements.TimetableItem;
		}
	}

	/// <summary>
	/// Reports timed rather than all-day rendering to the base renderer.
	/// </summary>
	protected override bool IsAllDay
	{
		get
		{
			return false;
		}
	}
}
