/*
 * Draws and hit-tests one row of a resource view, where rows form a tree: each row holds a
 * resource path, Visit creates one child row per resource at the next level, and a row with no
 * children is a leaf. Leaf rows count overlapping items to size their lanes (ComputeLaneCount),
 * split their client area into header and content (UpdateLayout), build time cells (BuildCells)
 * and create a lanes layout that paints, hit-tests and locates items. Group rows only stack their
 * children, in OnRepaintRequested. Paint, hit test and layout each work out how many lanes sit
 * above the scroll position by walking leaves through the view's GetRowByIndex, so
 * AssignRowIndices must have numbered the leaves first. Time maps to x in proportion to visible
 * ticks between range start and end across the content width, mirrored for right-to-left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.ComponentModel.Design;

using IxvoTran.Common;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.WinForms
{
	internal class ResourceRow : ViewElementBase
	{
		/// <summary>
		/// Header rectangle set by UpdateLayout: a vertical strip on the leading side when
		/// RealGroupRowHeader is set, otherwise a band one lane tall across the top.
		/// </summary>
		private System.Drawing.Rectangle headerBounds;
		/// <summary>
		/// What remains of the client bounds once the header is removed; lanes and cells are laid
		/// out inside it.
		/// </summary>
		private System.Drawing.Rectangle contentBounds;
		/// <summary>
		/// Resource path from the top level down to this row; Resource reads the entry at index
		/// level.
		/// </summary>
		private ResourceCollection2 resources;
		private int level;
		private bool expanded;
		private int rowIndex;
		/// <summary>
		/// Position among all leaf rows, set by AssignRowIndices; it is the index passed to the
		/// view's GetRowByIndex when lanes above this row are counted.
		/// </summary>
		private int leafIndex;
		/// <summary>
		/// Lanes stacked in this row. For a leaf it is the largest number of items that overlap at
		/// once; for a group it is the sum of its children's RowCount. ComputeLaneCount never
		/// leaves it below 1.
		/// </summary>
		private int laneCount = 1;
		/// <summary>
		/// Set by the parent in OnRepaintRequested when the scroll position falls inside this row;
		/// it makes PaintChildren draw a shadow band above the first visible lane.
		/// </summary>
		private bool firstVisible;
		/// <summary>
		/// Time cells rebuilt by BuildCells in time order, with any partial first cell at index 0;
		/// DateAtPoint and GetCellBounds take the first match in this order.
		/// </summary>
		private List<CellItem> cells;
		/// <summary>
		/// Created only for leaves in UpdateLayout and null until then, which is why every use
		/// checks it.
		/// </summary>
		private ResourceLanesLayout layout;
		private ElementList children;
		private bool isLeaf;
		/// <summary>
		/// Both are -1 until OnScroll runs; Visit passes the stored values to each new child row.
		/// </summary>
		private int scrollX;
		private int scrollY;

		public ResourceRow(Calendar calendar, ViewElement parent, System.Drawing.Rectangle bounds, ResourceCollection2 resources, int level) : base(calendar, parent)
		{
			this.resources = resources;
			this.level = level;

			this.expanded = true;

			this.scrollX = -1;
			this.scrollY = -1;
			this.isLeaf = true;

			// Visit builds the whole subtree below this row, since each child's constructor calls
			// Visit in turn, and it sets isLeaf before the bounds are assigned.
			this.Visit();
			this.Bounds = bounds;
		}

		/// <summary>
		/// Paints a leaf row in layers: header, lanes, shadows, then items; base paints the child
		/// rows last, so a group row paints only its vertical header.
		/// </summary>
		public override void PaintChildren(RenderContext context)
		{
			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
			Style style = settings.Style;
			Painter painter = new Painter(context.Target, this.Calendar.ImageList);
			Pen gridPen = null;
			Pen innerGridPen = null;
			System.Drawing.Brush gridBrush = null;
			System.Drawing.Brush innerGridBrush = null;

			// Dotted lines use a 50% hatch brush in the line colour, and invisible lines get a
			// transparent pen. The brushes are kept so they can be disposed with the pens at the
			// end.
			switch (settings.GridStyle)
			{
				case LineStyle.Dotted:
					gridBrush = new HatchBrush(HatchStyle.Percent50, style.LineColor, Color.Transparent);
					gridPen = new Pen(gridBrush, 1); break;	// Dot
				case LineStyle.Solid:
					gridPen = new Pen(style.LineColor, 1); break;	// Solid
				case LineStyle.Invisible:
					gridPen = new Pen(Color.Transparent, 1); break;	// None
			}

			switch (settings.InnerGridStyle)
			{
				case LineStyle.Dotted:
					innerGridBrush = new HatchBrush(HatchStyle.Percent50, style.LineColor, Color.Transparent);
					innerGridPen = new Pen(innerGridBrush, 1); break;	// Dot
				case LineStyle.Solid:
					innerGridPen = new Pen(style.LineColor, 1); break;	// Solid
				case LineStyle.Invisible:
					innerGridPen = new Pen(Color.Transparent, 1); break;	// None
			}

			ResourceView2 view = this.GetResourceView();
			// hiddenRows starts as the number of lanes scrolled off the top. The loop subtracts
			// the RowCount of every leaf before this row's leaves and stops at this row's first
			// leaf. Example: scroll 5, two earlier leaves with RowCount 2 each, this row's first
			// leaf is 2, so hiddenRows ends at 1. A result of 0 or less means no lane of this row
			// is hidden.
			int hiddenRows = view.ScrollPosition.Y;
			int rowOrdinal = 0;

			// count rows to first visible
			while (hiddenRows > 0)
			{
				if (this.GetFirstLeafIndex() <= rowOrdinal && rowOrdinal <= this.GetLastLeafIndex())
					break;

				ResourceRow row = view.GetRowByIndex(rowOrdinal);
				hiddenRows -= row.RowCount;
				rowOrdinal++;
			}

			if (settings.RealGroupRowHeader)
			{
				// The vertical group header is pushed down and shortened by the hidden lanes so
				// its label stays on screen. With LaneSize 20 and one hidden lane it moves down 20
				// and loses 20 in height.
				System.Drawing.Rectangle header = this.headerBounds;
				if (hiddenRows > 0)
				{
					header.Y += hiddenRows * settings.LaneSize;
					header.Height -= hiddenRows * settings.LaneSize;
				}

				// The label starts as the resource header text, RowFormat may replace it, and
				// GetElementText gets the last word.
				String text = this.Calendar.GetResourceHeaderText(Resource);

				if (settings.EnableRowTitleFormat == IxvoTran.Scheduling.WinForms.State.Enabled)
					text = settings.RowFormat.Format(this.Resource);

				text = this.Calendar.GetElementText(
					IxvoTran.Scheduling.WinForms.CalendarTextElements.ResourceViewRowHeader,
					text, this.rowIndex, System.DateTime.MinValue, System.TimeSpan.Zero,
					System.TimeSpan.Zero, resources.Resources);

				bool handled = false;

				// A custom-draw handler that returns true takes over the header, so the default
				// fill, border, icon and text are skipped.
				if (this.Calendar.HasCustomDraw())
					handled = this.Calendar.RaiseCustomDraw(
						IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewRowHeader, style,
						header, text, painter.Target, this.rowIndex, DateTime.MinValue, TimeSpan.Zero,
						TimeSpan.Zero, null, this.resources.Resources);

				// Kept before the expand icon narrows the header, so the after-draw event gets the
				// full rectangle.
				System.Drawing.Rectangle originalHeader = header;

				if (!handled)
				{
					painter.FillHeaderBackground(header, style, context.FillBrush);
					painter.DrawHeaderBorder(header, style);

					// The expand/collapse icon is drawn only when the header is at least 14 pixels
					// tall. The image depends on Expanded, and a missing image draws nothing. It
					// sits 4 pixels in from the leading edge and the top, and the text area then
					// loses the icon width plus 8 pixels (4 on each side).
					if (settings.RealExpandableRows && header.Height >= 14 && this.isLeaf)
					{
						var target = painter.Target;
						System.Drawing.Image image;
						if (Expanded)
						{
							image = this.Calendar.Images[StringResources.GetString(16412)] as System.Drawing.Image;
						}
						else
						{
							image = this.Calendar.Images[StringResources.GetString(16434)] as System.Drawing.Image;
						}

						if (image != null)
						{
							if (this.Calendar.IsRightToLeft)
							{
								// In right-to-left the icon sits at the right edge, so only the
								// width shrinks and the text keeps its X.
								target.DrawImage(image, header.Right - image.Width - 4, header.Top + 4, image.Width, image.Height);
								header.Width -= image.Width + 8;
							}
							else
							{
								target.DrawImage(image, header.Left + 4, header.Top + 4, image.Width, image.Height);
								header.X += image.Width + 8;
								header.Width -= image.Width + 8;
							}
						}
					}

					painter.DrawHeaderText(text, header, style);
				}

				if (this.Calendar.HasCustomDrawAfter())
					this.Calendar.RaiseCustomDrawAfter(
						IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewRowHeader, style,
						originalHeader, text, painter.Target, this.rowIndex, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero,
						null, this.resources.Resources);
			}

			// Lanes, shadows and items belong to leaf rows only.
			if (this.isLeaf)
			{
				int firstLane = 0;
				int lastLane = laneCount - 1;
				// Visible height of the header, handed to DrawLane to size the
				// ResourceViewCellComplete rectangle, which spans all lanes of the row.
				int groupHeight = headerBounds.Height;

				if (hiddenRows > 0)
					groupHeight -= hiddenRows * settings.LaneSize;

				// Nothing of this row is scrolled off, so drawing starts at lane 0. A collapsed
				// row shows only its first lane.
				if (hiddenRows <= 0)
				{
					// display row header of a group with not expanded rows
					if (!this.Expanded) lastLane = firstLane;

					// Without a vertical group header the header is a band above the lanes, and it
					// is drawn only in this branch, when it is not scrolled off.
					if (!settings.RealGroupRowHeader)
					{
						System.Drawing.Rectangle header = headerBounds;
						String text = this.Calendar.GetResourceHeaderText(this.Resource);

						if (settings.EnableRowTitleFormat == IxvoTran.Scheduling.WinForms.State.Enabled)
							text = settings.RowFormat.Format(this.Resource);

						text = this.Calendar.GetElementText(
							IxvoTran.Scheduling.WinForms.CalendarTextElements.ResourceViewRowHeader,
							text, this.rowIndex, System.DateTime.MinValue, System.TimeSpan.Zero,
							System.TimeSpan.Zero, resources.Resources);

						bool handled = false;

						if (this.Calendar.HasCustomDraw())
							handled = this.Calendar.RaiseCustomDraw(
								IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewRowHeader, style,
								header, text, painter.Target, this.rowIndex, DateTime.MinValue, TimeSpan.Zero,
								TimeSpan.Zero, null, this.resources.Resources);

						System.Drawing.Rectangle originalHeader = header;

						if (!handled)
						{
							painter.FillHeaderBackground(header, style, context.FillBrush);
							painter.DrawHeaderBorder(header, style);

							if (settings.RealExpandableRows && header.Height >= 14)
							{
								var target = painter.Target;
								System.Drawing.Image image;
								if (Expanded)
								{
									image = this.Calendar.Images[StringResources.GetString(16412)] as System.Drawing.Image;
								}
								else
								{
									image = this.Calendar.Images[StringResources.GetString(16434)] as System.Drawing.Image;
								}

								if (image != null)
								{
									if (this.Calendar.IsRightToLeft)
									{
										target.DrawImage(
											image, header.Right - image.Width - 4, header.Top + 4, image.Width, image.Height);

										header.Width -= image.Width + 8;
									}
									else
									{
										target.DrawImage(
											image, header.Left + 4, header.Top + 4, image.Width, image.Height);

										header.X += image.Width + 8;
										header.Width -= image.Width + 8;
									}
								}
							}

							// When printing with header texts per page, the label is drawn in the
							// part of the header that lies on the current page, so each page shows
							// its own copy.
							if (context.IsPrinting && context.ResourceHeaderTextsPerPage)
							{
								System.Drawing.Rectangle page = new System.Drawing.Rectangle(
									(int)context.PageRect.X, (int)context.PageRect.Y, (int)context.PageRect.Width, (int)context.PageRect.Height);

								page.Intersect(header);
								painter.DrawHeaderText(text, page, style);
							}
							else painter.DrawHeaderText(text, header, style);
						}

						if (this.Calendar.HasCustomDrawAfter())
							this.Calendar.RaiseCustomDrawAfter(
								IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewRowHeader, style,
								originalHeader, text, painter.Target, this.rowIndex, DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero,
								null, this.resources.Resources);
					}

					bool drawLanes = true;

					// A collapsed row with a band header shows only the header. With a vertical
					// header it still shows its single lane.
					if (!this.Expanded && !settings.RealGroupRowHeader)
						drawLanes = false;

					if (drawLanes)
					{
						int laneY = this.contentBounds.Y;

						for (int lane = firstLane; lane <= lastLane; lane++)
						{
							System.Drawing.Rectangle laneRect = new System.Drawing.Rectangle(this.contentBounds.X, laneY, contentBounds.Width, settings.LaneSize);

							// The last lane is cut at the bottom of the content area; a lane that
							// starts below it gets a height of zero or less and is skipped.
							if (laneRect.Bottom > contentBounds.Bottom)
								laneRect.Height = contentBounds.Bottom - laneRect.Y;

							// In Timeline style each lane fills the whole content height.
							if (settings.ViewStyle == ResourceViewStyle.Timeline)
								laneRect.Height = contentBounds.Height;

							if (laneRect.Height > 0)
								DrawLane(context, lane, laneRect, painter, groupHeight, lane == lastLane, gridPen, innerGridPen);

							laneY += settings.LaneSize;
						}
					}
				}
				else
				{
					// display first visible row after scrolling
					firstLane = hiddenRows;
					if (!settings.RealGroupRowHeader) firstLane--;
					int laneY = this.contentBounds.Y;
					// Lanes keep their place inside contentBounds; skipped lanes only move the
					// starting Y.
					laneY += firstLane * settings.LaneSize;

					for (int lane = firstLane; lane <= lastLane; lane++)
					{
						System.Drawing.Rectangle laneRect = new System.Drawing.Rectangle(this.contentBounds.X, laneY, contentBounds.Width, settings.LaneSize);

						if (laneRect.Bottom > contentBounds.Bottom)
							laneRect.Height = contentBounds.Bottom - laneRect.Y;

						if (laneRect.Height > 0)
							DrawLane(context, lane, laneRect, painter, groupHeight, lane == lastLane, gridPen, innerGridPen);

						laneY += settings.LaneSize;
					}
				}

				// Shadows are drawn only on screen, not when printing.
				if (!context.IsPrinting)
				{
					System.Drawing.Rectangle shadow = headerBounds;
					// The shadow covers the visible part of the header only, moved down by the
					// hidden lanes the same way as the header.
					shadow.Y += hiddenRows * settings.LaneSize;
					shadow.Height -= hiddenRows * settings.LaneSize;

					if (shadow.Width > 0 && shadow.Height > 0 && settings.HeaderShadowStyle != ShadowStyle.None)
					{
						// The clip region is the client area grown 10 pixels right and down, minus
						// the header, intersected with the current clip. The shadow therefore
						// falls only outside the header, and drawing stays within the existing
						// clip.
						System.Drawing.Rectangle clipRect = this.ClientBounds;
						clipRect.Width += 10;
						clipRect.Height += 10;

						System.Drawing.Region clipRegion = new System.Drawing.Region(clipRect);

						clipRegion.Exclude(shadow);
						System.Drawing.Region oldClip = context.Target.Clip;

						clipRegion.Intersect(oldClip);

						context.Target.Clip = clipRegion;

						painter.DrawShadow(shadow, settings.HeaderShadowStyle, settings.HeaderShadowColor, settings.HeaderShadowOffset);
						// The previous clip is restored before both regions are disposed.
						context.Target.Clip = oldClip;
						clipRegion.Dispose();
						oldClip.Dispose();
					}

					// The row at the top of the view draws a 10-pixel shadow band that ends 1
					// pixel above its first visible lane.
					if (this.firstVisible)
					{
						shadow = this.ClientBounds;
						shadow.Y += firstLane * settings.LaneSize;
						shadow.Height -= firstLane * settings.LaneSize;

						shadow.Y = shadow.Y - 11;
						shadow.Height = 10;

						if (shadow.Width > 0 && shadow.Height > 0 && settings.HeaderShadowStyle != ShadowStyle.None)
						{
							System.Drawing.Rectangle clipRect = this.ClientBounds;
							// The clip excludes the band itself and the header, so the shadow
							// shows only where it falls outside them.
							clipRect.Inflate(1, 1);

							System.Drawing.Region clipRegion = new System.Drawing.Region(clipRect);
							clipRegion.Exclude(shadow);

							System.Drawing.Rectangle headerRect = headerBounds;

							if (headerRect.Width > 0 && headerRect.Height > 0)
							{
								System.Drawing.Region headerRegion = new System.Drawing.Region(headerRect);
								clipRegion.Exclude(headerRegion);
								headerRegion.Dispose();
							}

							System.Drawing.Region oldClip = context.Target.Clip;
							clipRegion.Intersect(oldClip);

							context.Target.Clip = clipRegion;

							painter.DrawShadow(
								shadow, settings.HeaderShadowStyle,
								settings.HeaderShadowColor, settings.HeaderShadowOffset);
							context.Target.Clip = oldClip;
							clipRegion.Dispose();
							oldClip.Dispose();
						}
					}
				}

				// Items are painted after the lanes and the grid so they sit on top of the cell
				// backgrounds.
				this.DrawItems(painter, context);
			}

			base.PaintChildren(context);

			// gridPen and innerGridPen are disposed unconditionally, while the brushes exist only
			// for dotted styles.
			gridPen.Dispose();
			if(gridBrush != null)
				gridBrush.Dispose();
			innerGridPen.Dispose();
			if(innerGridBrush != null)
				innerGridBrush.Dispose();
		}

		/// <summary>
		/// Answers for this row when row equals rowIndex, or when row is -1 and this row is a leaf.
		/// The header or content rectangle is converted to root coordinates; any other request goes
		/// to base.
		/// </summary>
		public override System.Drawing.Rectangle GetElementBounds(CalendarElement element, int row)
		{
			if(row == this.rowIndex || (row == -1 && this.isLeaf))
			{
				if(element == CalendarElement.ResourceViewHeader)
					return ViewElementBase.ToRootBounds(this, this.headerBounds);
				else if(element == CalendarElement.ResourceViewCell)
					return ViewElementBase.ToRootBounds(this, this.contentBounds);
			}

			return base.GetElementBounds(element, row);
		}

		/// <summary>
		/// A request is answered here only when it covers a single cell, with the same row on both
		/// ends and the same column on both ends. The row value itself is not compared with
		/// rowIndex.
		/// </summary>
		public override System.Drawing.Rectangle GetElementBounds(CalendarElement element, int row, int otherRow, int column, int otherColumn)
		{
			if(column == otherColumn)
			{
				if(row == otherRow)
				{
					if(element == CalendarElement.ResourceViewHeader)
						return ViewElementBase.ToRootBounds(this, this.headerBounds);
					else if(element == CalendarElement.ResourceViewCell)
						return ViewElementBase.ToRootBounds(this, this.contentBounds);
				}
			}

			return base.GetElementBounds(
				element, row, otherRow, column, otherColumn);
		}

		private void DrawItems(Painter painter, RenderContext context)
		{
			if(this.isLeaf)
				if(this.layout != null)
					this.layout.PaintItems(painter, this.GetItems(), this.cells, false, context);
		}

		/// <summary>
		/// Paints one lane. The first pass fills each full cell and its selection; a second pass
		/// draws grid lines and raises cell events; then the partial cell before the first unit
		/// boundary is drawn, and last the bottom line. A time t maps to x = area.Left +
		/// visibleTicks(rangeStart, t) / totalTicks × width. Example: width 700, a range of 7
		/// visible days, a cell starting after 2 days gives x = Left + 200.
		/// </summary>
		private void DrawLane(RenderContext context, int lane, System.Drawing.Rectangle bounds, Painter painter, int groupHeight, bool lastLane, Pen gridPen, Pen innerGridPen)
		{
			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
			Style cellStyle = settings.Style;
			Style weekendStyle = settings.WeekendStyle;

			System.Drawing.Rectangle area = bounds;

			// Custom brushes set for the resource replace the style fills: the secondary brush for
			// weekend cells, the primary brush for the rest.
			CustomBrushes brushes = this.Calendar.GetCustomBrushes(this.Resource);

			IxvoTran.Drawing.Brush primaryBrush = null;
			IxvoTran.Drawing.Brush secondaryBrush = null;

			if(brushes != null)
			{
				primaryBrush = brushes.PrimaryBrush;
				secondaryBrush = brushes.SecondaryBrush;
			}

			TimelineSettings timeline = settings.BottomTimelineSettings;
			System.Globalization.Calendar calendar = this.Calendar.GetCalendarSystem();

			DateTime rangeStart = this.GetRangeStart();
			DateTime rangeEnd = this.GetRangeEnd();

			int width = area.Width;
			long totalTicks = TimelineHelper.GetVisibleTicks(rangeStart, rangeEnd, settings, calendar);

			// The first full cell starts at the range start rounded up to a whole unit, moved to
			// the next visible time, then shifted by CellOffset units. Time from rangeStart to
			// firstCell belongs to the partial cell drawn after the loop.
			DateTime firstCell = TimelineHelper.RoundUpToUnit(rangeStart, timeline.Unit, timeline.UnitCount, calendar);
			firstCell = TimelineHelper.NextVisibleTime(firstCell, settings, timeline.Unit, timeline.UnitCount, calendar);
			firstCell += TimelineHelper.GetScaledUnitSpan(timeline.Unit, settings.CellOffset);

			var current = firstCell;

			// Each cell's unclipped rectangle, style and start time are saved so lines and cell
			// events can be handled after all fills. Otherwise a later fill would paint over a
			// line already drawn.
			var rs = new List<System.Drawing.Rectangle>();
			var rst = new List<Style>();
			var dtx = new List<DateTime>();

			DateTime cellEnd;
			for (; current < rangeEnd; current = cellEnd)
			{
				DateTime dstart = current;
				// A cell ends one unit later, moved forward to the next visible time, and the next
				// cell starts there.
				cellEnd = TimelineHelper.AddTimeUnits(current, timeline.Unit, timeline.UnitCount, calendar);
				cellEnd = TimelineHelper.NextVisibleTime(cellEnd, settings, timeline.Unit, timeline.UnitCount, calendar);
				DateTime dend = cellEnd;

				// stop iterating at last visible date
				if (dend > this.GetEndTime() && settings.ShowPaddingDates != IxvoTran.Scheduling.WinForms.State.Enabled)
					break;

				int dstartX = area.Left;
				// When no ticks are visible every x stays at area.Left, which avoids dividing by
				// zero.
				if(totalTicks != 0)
					dstartX += (int)((float)TimelineHelper.GetVisibleTicks(
						rangeStart, dstart, settings, calendar) / (float)totalTicks * width);

				int dstartY = area.Top;

				int dendX = area.Left;
				if(totalTicks != 0)
					dendX += (int)((float)TimelineHelper.GetVisibleTicks(
						rangeStart, dend, settings, calendar) / (float)totalTicks * width);

				int dendY = area.Bottom;

				// Right-to-left mirrors x as Right − (x − Left) and swaps the ends so left stays
				// below right. Example: area 0–700, a cell at 100–200 becomes 500–600.
				if(this.Calendar.IsRightToLeft)
				{
					int temp = area.Right - (dstartX - area.Left);
					dstartX = area.Right - (dendX - area.Left);
					dendX = temp;
				}

				System.Drawing.Rectangle cell = System.Drawing.Rectangle.FromLTRB(dstartX, dstartY, dendX, dendY);
				// The saved rectangle is unclipped; only the copy used for the fill is cut to the
				// lane area.
				rs.Add(cell);

				if(cell.Left < area.Left)
				{
					cell.Width = cell.Right - area.Left;
					cell.X = area.Left;
				}

				if(cell.Right > area.Right)
				{
					cell.Width = area.Right - cell.Left;
				}

				Style dtyle;
				if(this.ContainsWeekend(dstart, dend))
				{
					if(secondaryBrush != null)
						painter.FillBackground(cell, secondaryBrush, context.FillBrush);
					else
						painter.FillBackground(cell, weekendStyle, context.FillBrush);

					dtyle = weekendStyle;
				}
				else
				{
					if (primaryBrush != null)
						painter.FillBackground(cell, primaryBrush, context.FillBrush);
					else
						painter.FillBackground(cell, cellStyle, context.FillBrush);

					dtyle = cellStyle;
				}

				// highlight selected ranges
				if(this.Calendar.IsResourceSelected(this.resources))
				for(int i = 0; i < this.Calendar.Selection.Ranges.Count; i += 2)
				{
					DateTime selectionStart = this.Calendar.Selection.Ranges[i];
					DateTime selectionEnd = this.Calendar.Selection.Ranges[i + 1];

					if(selectionEnd < dstart || dend < selectionStart) continue;

					if(selectionStart < dstart) selectionStart = dstart;
					if(selectionEnd > dend) selectionEnd = dend;

					int selectionLeft = area.Left + (int)((float)TimelineHelper.GetVisibleTicks(
						rangeStart, selectionStart, settings, calendar) / (float)totalTicks * width);

					if(selectionLeft < area.Left)
						 selectionLeft = area.Left;

					int selectionRight = area.Left + (int)((float)TimelineHelper.GetVisibleTicks(
						rangeStart, selectionEnd, settings, calendar) / (float)totalTicks * width);

					if(selectionRight > area.Right)
						 selectionRight = area.Right;

					if(this.Calendar.IsRightToLeft)
					{
						int temp = area.Right - (selectionLeft - area.Left);
						selectionLeft = area.Right - (selectionRight - area.Left);
						selectionRight = temp;
					}

					System.Drawing.Rectangle selectionRect = System.Drawing.Rectangle.FromLTRB(selectionLeft, dstartY, selectionRight, dendY);
					// The selection style is built from the selected-elements style and this
					// cell's own style (weekend or normal).
					Style selectionStyle = new Style(this.Calendar.Selection.SelectedElementsStyle, dtyle);

					bool handled = false;

					if(this.Calendar.HasCustomDraw())
						handled = this.Calendar.RaiseCustomDraw(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewSelection,
							selectionStyle, selectionRect, "", painter.Target, lane, selectionStart, TimeSpan.Zero,
							selectionEnd - selectionStart, null, this.resources.Resources);

					if(!handled)
						painter.FillBackground(selectionRect, selectionStyle, context.FillBrush);

					if(this.Calendar.HasCustomDrawAfter())
						this.Calendar.RaiseCustomDrawAfter(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewSelection,
							selectionStyle, selectionRect, "", painter.Target, lane, selectionStart, TimeSpan.Zero,
							selectionEnd - selectionStart, null, this.resources.Resources);
				}

				rst.Add(dtyle);
				dtx.Add(dstart);
			}
			// One more entry, the time where the loop stopped, so that dtx[i + 1] is the end of
			// cell i in the second pass.
			dtx.Add(current);
			// needed to fix indexing

			// draw vertical lines
			bool firstLine = true;
			// A custom-draw handler can replace a cell's grid lines. On the last lane a
			// ResourceViewCellComplete event also gets a rectangle that runs groupHeight up from
			// the cell bottom, covering the row's lanes, and its result replaces the per-cell
			// result.
			for (int i = 0; i < rs.Count; i++)
			{
				var cell = rs[i];
				var dtyle = rst[i];
				var dstart = dtx[i];
				DateTime dend = dtx[i + 1];

				int left = cell.Left;
				int top = cell.Top;
				int right = cell.Right;
				int bottom = cell.Bottom;

				bool bcustom = false;

				if (this.Calendar.HasCustomDraw())
				{
					if (cell.Width > 0 && cell.Height > 0)
						bcustom = this.Calendar.RaiseCustomDraw(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCell, dtyle,
							cell, "", painter.Target, lane, dstart, TimeSpan.Zero,
							dend - dstart, null, this.resources.Resources);

					if (lastLane)
					{
						System.Drawing.Rectangle acpar = cell;
						acpar.Y = cell.Bottom - groupHeight;
						acpar.Height = groupHeight;

						bcustom = this.Calendar.RaiseCustomDraw(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCellComplete,
							dtyle, acpar, "", painter.Target, lane, dstart, TimeSpan.Zero, dend - dstart,
							null, this.resources.Resources);
					}
				}

				if (!bcustom)
				{
					// draw first line
					if (firstLine)
					{
						if (this.Calendar.IsRightToLeft)
							painter.Target.DrawLine(gridPen, right, top, right, bottom - 1);
						else painter.Target.DrawLine(gridPen, left, top, left, bottom - 1);
						firstLine = false;
					}

					//draw separator
					if (this.Calendar.IsRightToLeft)
					{
						if (left >= area.Left)
							painter.Target.DrawLine(gridPen, left, top, left, bottom - 1);
					}
					else if (right < area.Right)
						painter.Target.DrawLine(gridPen, right, top, right, bottom - 1);
				}

				if (this.Calendar.HasCustomDrawAfter())
				{
					if (cell.Width > 0 && cell.Height > 0)
						this.Calendar.RaiseCustomDrawAfter(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCell, dtyle,
							cell, "", painter.Target, lane, dstart, TimeSpan.Zero, dend - dstart,
							null, this.resources.Resources);

					if (lastLane)
					{
						System.Drawing.Rectangle acpar = cell;
						acpar.Y = cell.Bottom - groupHeight;
						acpar.Height = groupHeight;

						this.Calendar.RaiseCustomDrawAfter(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCellComplete,
							dtyle, acpar, "", painter.Target, lane, dstart, TimeSpan.Zero, dend - dstart,
							null, this.resources.Resources);
					}
				}
			}

			// draw first partial cell
			if(firstCell > rangeStart)
			{
				DateTime partStart = TimelineHelper.SubtractTimeUnits(firstCell, timeline.Unit, timeline.UnitCount, calendar);
				partStart = TimelineHelper.PreviousVisibleTime(partStart, settings, timeline.Unit, timeline.UnitCount, calendar);

				int dstartX = area.Left;
				if(totalTicks != 0)
					dstartX += (int)((float)TimelineHelper.GetVisibleTicks(
						rangeStart, partStart, settings, calendar) / (float)totalTicks * width);

				int dstartY = area.Top;

				int dendX = area.Left;
				if(totalTicks != 0)
					dendX += (int)((float)TimelineHelper.GetVisibleTicks(
						rangeStart, firstCell, settings, calendar) / (float)totalTicks * width);

				int dendY = area.Bottom;

				if(this.Calendar.IsRightToLeft)
				{
					int temp = area.Right - (dstartX - area.Left);
					int temp2 = area.Right - (dendX - area.Left);

					if(temp < this.contentBounds.Left)
						temp = this.contentBounds.Left;

					dstartX = temp2;
					dendX = temp;

					if(dendX > contentBounds.Right)
						dendX = this.contentBounds.Right;
				}
				else if(dstartX < this.contentBounds.Left)
					dstartX = this.contentBounds.Left;

				System.Drawing.Rectangle cell = System.Drawing.Rectangle.FromLTRB(dstartX, dstartY, dendX, dendY);

				bool weekend = this.ContainsWeekend(partStart, firstCell);
				Style dtyle;

				if(weekend)
					dtyle = weekendStyle;
				else dtyle = cellStyle;

				// draw partial cell section
				bool bcustom = false;

				if(this.Calendar.HasCustomDraw())
				{
					if(cell.Width > 0 && cell.Height > 0)
						bcustom = this.Calendar.RaiseCustomDraw(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCell,
							dtyle, cell, "", painter.Target, lane, rangeStart, TimeSpan.Zero, TimeSpan.Zero,
							null, this.resources.Resources);

					if(lastLane)
					{
						System.Drawing.Rectangle acpar = cell;
						acpar.Y = cell.Bottom - groupHeight;
						acpar.Height = groupHeight;

						bcustom = this.Calendar.RaiseCustomDraw(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCellComplete,
							dtyle, acpar, "", painter.Target, lane, current, TimeSpan.Zero, TimeSpan.Zero,
							null, this.resources.Resources);
					}
				}

				if(!bcustom)
				{
					if(weekend)
					{
						if(secondaryBrush != null)
							painter.FillBackground(cell, secondaryBrush, context.FillBrush);
						else
							painter.FillBackground(cell, weekendStyle, context.FillBrush);
					}
					else
					{
						if(primaryBrush != null)
							painter.FillBackground(cell, primaryBrush, context.FillBrush);
						else
							painter.FillBackground(cell, cellStyle, context.FillBrush);
					}

					// highlight selected ranges
					if(this.Calendar.IsResourceSelected(this.resources))
					for(int i = 0; i < this.Calendar.Selection.Ranges.Count; i += 2)
					{
						DateTime selectionStart = this.Calendar.Selection.Ranges[i];
						DateTime selectionEnd = this.Calendar.Selection.Ranges[i + 1];

						DateTime cellStart = partStart;
						DateTime cellStop = firstCell;

						if(selectionEnd < cellStart || cellStop < selectionStart) continue;

						if(selectionStart < cellStart) selectionStart = cellStart;
						if(selectionEnd > cellStop) selectionEnd = cellStop;

						int selectionLeft = area.Left + (int)((float)TimelineHelper.GetVisibleTicks(
							rangeStart, selectionStart, settings, calendar) / (float)totalTicks * width);

						if(selectionLeft < area.Left)
							 selectionLeft = area.Left;

						int selectionRight = area.Left + (int)((float)TimelineHelper.GetVisibleTicks(
							rangeStart, selectionEnd, settings, calendar) / (float)totalTicks * width);

						if(selectionRight > area.Right)
							selectionRight = area.Right;

						System.Drawing.Rectangle selectionRect = System.Drawing.Rectangle.FromLTRB(selectionLeft, dstartY, selectionRight, dendY);
						Style selectionStyle = new Style(this.Calendar.Selection.SelectedElementsStyle, dtyle);

						bool handled = false;

						if(this.Calendar.HasCustomDraw())
							handled = this.Calendar.RaiseCustomDraw(
								IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewSelection,
								selectionStyle, selectionRect, "", painter.Target, lane, selectionStart, TimeSpan.Zero,
								selectionEnd - selectionStart, null, this.resources.Resources);

						if(!handled)
							painter.FillBackground(selectionRect, selectionStyle, context.FillBrush);

						if(this.Calendar.HasCustomDrawAfter())
							this.Calendar.RaiseCustomDrawAfter(
								IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewSelection,
								selectionStyle, selectionRect, "", painter.Target, lane, selectionStart, TimeSpan.Zero,
								selectionEnd - selectionStart, null, this.resources.Resources);
					}

					// Only the partial cell's boundary with firstCell gets a line.
					if(this.Calendar.IsRightToLeft)
						painter.Target.DrawLine(gridPen, dstartX, dstartY, dstartX, dendY - 1);
					else
						painter.Target.DrawLine(gridPen, dendX, dstartY, dendX, dendY - 1);
				}

				if(this.Calendar.HasCustomDrawAfter())
				{
					if(cell.Width > 0 && cell.Height > 0)
						this.Calendar.RaiseCustomDrawAfter(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCell,
							dtyle, cell, "", painter.Target, lane, rangeStart, TimeSpan.Zero, TimeSpan.Zero,
							null, this.resources.Resources);

					if(lastLane)
					{
						System.Drawing.Rectangle acpar = cell;
						acpar.Y = cell.Bottom - groupHeight;
						acpar.Height = groupHeight;

						this.Calendar.RaiseCustomDrawAfter(
							IxvoTran.Scheduling.WinForms.CustomDrawElements.ResourceViewCellComplete,
							dtyle, acpar, "", painter.Target, lane, current, TimeSpan.Zero, TimeSpan.Zero,
							null, this.resources.Resources);
					}
				}
			}

			// The bottom line is skipped only for the last lane of a band-header row that is not
			// the last child; BuildCells gives that lane one extra pixel. The row's last lane uses
			// the outer grid pen, and lanes between uses the inner grid pen.
			if(lane != this.laneCount - 1 || settings.RealGroupRowHeader || this.IsLastChild)
			if(lastLane)
				 painter.Target.DrawLine(gridPen, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
			else painter.Target.DrawLine(innerGridPen, area.Left, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
		}

		/// <summary>
		/// Finds the first cell whose time span holds date, with both ends included, so a boundary
		/// date matches the earlier cell. It takes that cell's horizontal extent and the lane's
		/// vertical extent, cut to the lane, and returns Rectangle.Empty when no cell matches.
		/// </summary>
		private System.Drawing.Rectangle GetCellBounds(System.Drawing.Rectangle lane, DateTime date)
		{
			foreach(CellItem cell in this.cells)
			{
				if(cell.StartTime <= date && date <= cell.EndTime)
				{
					System.Drawing.Rectangle result = cell.RenderBounds;
					result.Y = lane.Y;
					result.Height = lane.Height;

					if(result.Left < lane.Left)
					{
						result.Width = result.Right - lane.Left;
						result.X = lane.Left;
					}

					if(result.Right > lane.Right)
						result.Width = lane.Right - result.Left;

					return result;
				}
			}

			return System.Drawing.Rectangle.Empty;
		}

		private bool ContainsWeekend(DateTime start, DateTime end)
		{
			if((start - end).TotalDays >= 7)
				return true;

			// Moving one tick in from each end treats end as exclusive. Example: Friday 00:00 to
			// Saturday 00:00 tests Friday at both ends and finds no weekend day.
			DateTime first = start + new TimeSpan(1);
			DateTime last = end - new TimeSpan(1);

			if(first.DayOfWeek == this.Calendar.FirstWeekendDay ||
				first.DayOfWeek == this.Calendar.SecondWeekendDay ||
				last.DayOfWeek == this.Calendar.FirstWeekendDay ||
				last.DayOfWeek == this.Calendar.SecondWeekendDay)
				return true;

			// The whole days between the two ends are then checked one at a time against the
			// calendar's two weekend days.
			first += TimeSpanFactory.OneDay;

			while(first < last)
			{
				if(first.DayOfWeek == this.Calendar.FirstWeekendDay ||
					first.DayOfWeek == this.Calendar.SecondWeekendDay)
					return true;

				first += TimeSpanFactory.OneDay;
			}

			return false;
		}

		/// <summary>
		/// Hit-tests the row with the same scroll walk as painting, so the header rectangle moves
		/// just as the painted one does. The row's resource and resource path are stored on every
		/// hit inside the client bounds. Result flags are OR-ed together, and ShouldStop is set by
		/// a header hit or a content hit.
		/// </summary>
		public override void HitTest(System.Drawing.Point point, HitTestContext context)
		{
			if(!this.ClientBounds.Contains(point))
				return;

			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
			ResourceView2 view = this.GetResourceView();
			System.Drawing.Rectangle header = headerBounds;
			int hiddenRows = view.ScrollPosition.Y;
			int rowOrdinal = 0;

			// count rows to first visible
			while(hiddenRows > 0)
			{
				if(this.GetFirstLeafIndex() <= rowOrdinal && rowOrdinal <= this.GetLastLeafIndex())
					break;

				ResourceRow row = view.GetRowByIndex(rowOrdinal);
				hiddenRows -= row.RowCount;
				rowOrdinal++;
			}

			// adjust bounds of visible row header
			if (settings.RealGroupRowHeader && hiddenRows > 0)
			{
				header.Y += hiddenRows * settings.LaneSize;
				header.Height -= hiddenRows * settings.LaneSize;
			}

			// store last row, last resource
			this.Calendar.SetHitResource(context, this.Resource);
			this.Calendar.SetHitResources(context, this.resources);

			if(header.Contains(point))
			{
				System.Drawing.Rectangle button = System.Drawing.Rectangle.Empty;

				// Header hits are flagged as part of a multilevel header whenever a secondary
				// grouping is in use.
				if(this.Calendar.SecondaryGroupType != GroupType.None)
					context.Result |= HitTestResult.prPartOfMultilevelHeader;

				if(this.isLeaf)
				{
					// resize widget
					if(header.Right - 5 <= point.X && point.X <= header.Right)
						context.Result |= HitTestResult.prResizeRH;
					else // row header itself
						context.Result |= HitTestResult.prHeaderArea;
				}

				// The expand button is tested as an 11×11 square 4 pixels in from the leading edge
				// and the top, where PaintChildren draws the icon, and only under the same
				// conditions.
				if(settings.RealExpandableRows && header.Height >= 14 && this.isLeaf)
				{
					if(this.Calendar.IsRightToLeft)
						button = new System.Drawing.Rectangle(header.Right - 11 - 4, header.Top + 4, 11, 11);
					else button = new System.Drawing.Rectangle(header.Left + 4, header.Top + 4, 11, 11);

					if(button.Contains(point))
						context.Result |= HitTestResult.prExpandButton;
				}

				context.Index = this.rowIndex;
				context.Bounds = ViewElementBase.ToRootBounds(this, header);

				context.ShouldStop = true;
			}

			if(this.isLeaf)
			{
				// Items are hit-tested first, but only when the header did not stop the test and
				// item testing was asked for.
				if(!context.ShouldStop && context.TestItems)
					if(this.layout != null)
						this.layout.HitTestItems(point, context, this.GetItems(), this.cells, false);

				if(this.contentBounds.Contains(point))
				{
					context.Result |= HitTestResult.prCell;
					// ExactDate is the same as the date taken from the cell under the point.
					context.Date = this.DateAtPoint(point);
					context.ExactDate = context.Date;
					context.ShouldStop = true;

					int firstLane = 0;
					int lastLane = this.laneCount - 1;

					// When lanes are scrolled off, lanes 0 to hiddenRows are built from the top of
					// contentBounds, and Bounds takes the cell of the first lane that holds the
					// point.
					if (hiddenRows <= 0)
					{
						// display row header of a group with not expanded rows
						if (!this.Expanded) lastLane = firstLane;
					}
					else lastLane = hiddenRows;

					List<System.Drawing.Rectangle> laneRects = new List<System.Drawing.Rectangle>();
					int laneY = this.contentBounds.Y;
					for(int lane = firstLane; lane <= lastLane; lane++)
					{
						System.Drawing.Rectangle laneRect = new System.Drawing.Rectangle(this.contentBounds.X, laneY, this.contentBounds.Width, settings.LaneSize);

						if(laneRect.Bottom > this.contentBounds.Bottom)
							laneRect.Height = this.contentBounds.Bottom - laneRect.Y;

						if (settings.ViewStyle == ResourceViewStyle.Timeline)
							laneRect.Height = this.contentBounds.Height;

						laneRects.Add(laneRect);
						laneY += settings.LaneSize;
					}

					foreach(System.Drawing.Rectangle laneRect in laneRects)
					{
						if(laneRect.Contains(point.X, point.Y))
						{
							context.Bounds = ViewElementBase.ToRootBounds(this, this.GetCellBounds(laneRect, context.Date));
							break;
						}
					}
				}
			}

			base.HitTest(point, context);
		}

		/// <summary>
		/// Returns the date under x by interpolating inside the first cell whose horizontal extent
		/// holds it (edges included), skipping cells of zero width. Example: a one-day cell at x
		/// 100–200 gives start + 12 hours at x 150. In right-to-left the offset is measured from
		/// the right edge. DateTime.MinValue means no cell matched.
		/// </summary>
		public DateTime DateAtPoint(System.Drawing.Point point)
		{
			foreach(CellItem cell in this.cells)
			{
				System.Drawing.RectangleF cellBounds = cell.Bounds;
				if (point.X < cellBounds.Left) continue;
				if (cellBounds.Right < point.X) continue;
				if (cellBounds.Width == 0)
					continue;

				long duration = cell.EndTime.Ticks - cell.StartTime.Ticks;

				float offset = 0;
				if(this.Calendar.IsRightToLeft)
					offset = cellBounds.Right - (float)point.X;
				else
					offset = point.X - cellBounds.Left;

				return cell.StartTime.AddTicks((long)((duration * offset) / cellBounds.Width));
			}

			return DateTime.MinValue;
		}

		/// <summary>
		/// In Lanes style a child is visible when its lanes overlap the window from scrollTop to
		/// scrollTop + VisibleRowCount; one extra lane is added when the content height is not a
		/// whole number of lanes. Example: scroll 10, 5 visible rows, height 110, LaneSize 20 gives
		/// lastVisible 16, so a child with lanes 8 to 11 is visible.
		/// </summary>
		public override bool IsChildVisible(ViewElement child)
		{
			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;

			if(settings.ViewStyle == ResourceViewStyle.Lanes)
			{
				ResourceView2 view = this.GetResourceView();
				int scrollTop = view.ScrollPosition.Y;
				int lastVisible = scrollTop + view.VisibleRowCount;

				if(view.ContentsBounds.Height % settings.LaneSize > 0)
					lastVisible++;

				int first = ((ResourceRow)child).GetFirstLeafIndex();
				int last = ((ResourceRow)child).GetLastLeafIndex();
				int rowsBefore = 0;
				// Lanes before the child are the RowCount sum of every leaf before its first leaf;
				// adding its own leaves gives the lane where it ends.
				for(int i = 0; i < first; i++)
					rowsBefore += view.GetRowByIndex(i).RowCount;

				int rowsThrough = rowsBefore;
				for(int i = first; i <= last; i++)
					rowsThrough += view.GetRowByIndex(i).RowCount;

				return rowsBefore <= lastVisible && !(scrollTop > rowsThrough);
			}
			else
				return base.IsChildVisible(child);
		}

		public override void CollectItems(ItemCollection items)
		{
			if(this.isLeaf)
				if(this.layout != null)
					this.layout.CollectItems(this.GetItems(), this.cells, false, items);

			base.CollectItems(
				items);
		}

		public override System.Drawing.Rectangle FindItemBounds(Item item)
		{
			if(this.isLeaf)
			if(this.layout != null)
			{
				System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;
				// The layout returns the item's rectangle in element coordinates; it is converted
				// to root coordinates, and base is asked when the layout does not find the item.
				if(this.layout.FindItemBounds(item, this.GetItems(), this.cells, false, ref bounds))
					return ViewElementBase.ToRootBounds(this, bounds);
			}

			return base.FindItemBounds(
				item);
		}

		public override void SetRange(DateTime? start, DateTime? end)
		{
			// With collisions enabled, a leaf has its layout work out the items' time spans before
			// base applies the new range.
			if(this.isLeaf)
				if(this.layout != null)
					if (this.Calendar.ResourceViewSettings.EnableCollisions == IxvoTran.Scheduling.WinForms.State.Enabled)
						this.layout.GetItemsTimeSpan(this.GetItems(), this.cells, false);

			base.SetRange(start, end);
		}

		/// <summary>
		/// Returns the lane index the layout gives the item, or -1 for group rows, rows without a
		/// layout, or items it does not hold.
		/// </summary>
		public int FindItemRow(Item item)
		{
			if(this.isLeaf)
			if(this.layout != null)
			{
				int position = 0;

				if(this.layout.FindItemPosition(item, this.GetItems(), this.cells, false, ref position))
					return position;
			}

			return -1;
		}

		public override void Accept(ElementVisitor visitor)
		{
			visitor.VisitAgenda(this);
		}

		/// <summary>
		/// Splits the client area into header and content, and for leaves rebuilds the cells and
		/// the lanes layout. Group rows ask for a repaint instead, which places their children
		/// through OnRepaintRequested.
		/// </summary>
		public override void UpdateLayout()
		{
			System.Drawing.Rectangle area = this.ClientBounds;
			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
			ResourceView2 view = this.GetResourceView();

			// A zero-size area clears both rectangles. When there are no group levels the method
			// returns and the old rectangles stay.
			if(area.Width == 0 && area.Height == 0)
			{
				this.headerBounds = System.Drawing.Rectangle.Empty;
				this.contentBounds = System.Drawing.Rectangle.Empty;

				return;
			}

			int levelCount = this.Calendar.GetGroupLevelCount();

			if(levelCount == 0)
				return;

			this.headerBounds = System.Drawing.Rectangle.Empty;

			// set row header bounds
			if(settings.RealGroupRowHeader)
			{
				this.headerBounds = area;

				// The row header width is shared evenly among the group levels, at most the area
				// width. Example: RowHeaderSize 300 with 3 levels gives 100 pixels per level. The
				// header goes on the right in right-to-left and on the left otherwise.
				int headerWidth = settings.RowHeaderSize / levelCount;

				if(headerWidth > area.Width)
					headerWidth = area.Width;

				if(this.Calendar.IsRightToLeft)
				{
					this.headerBounds.X = area.Right - headerWidth;
					this.headerBounds.Width = headerWidth;

					area.Width -= headerWidth;
				}
				else
				{
					this.headerBounds.Width = headerWidth;

					area.X += headerWidth;
					area.Width -= headerWidth;
				}
			}
			else
			{
				this.headerBounds = area;

				// The band header is one lane tall, limited to the area height, and the content
				// starts below it.
				int headerHeight = settings.LaneSize;

				if(headerHeight > area.Height)
					headerHeight = area.Height;

				this.headerBounds.Height = headerHeight;

				area.Y += headerHeight;
				area.Height -= headerHeight;
			}

			// set rows bounds
			this.contentBounds = area;

			if(this.isLeaf)
			{
				// Cells must be built before the layout is created, since painting and hit testing
				// hand this.cells to the layout.
				this.BuildCells();

				// hiddenLanes counts the lanes of earlier leaves, plus the band header, and keeps
				// only the part above the scroll position. Example: 4 lanes before this row and a
				// band header make 5; with scroll 7 two of this row's lanes are hidden.
				int hiddenLanes = 0;
				int firstLeaf = this.GetFirstLeafIndex();
				for(int i = 0; i < firstLeaf; i++)
					hiddenLanes += view.GetRowByIndex(i).RowCount;

				if(!settings.RealGroupRowHeader)
					hiddenLanes++;

				if(hiddenLanes < view.ScrollPosition.Y)
					hiddenLanes = view.ScrollPosition.Y - hiddenLanes;
				else
					hiddenLanes = 0;

				// The layout is told whether the row is a collapsed row with a vertical header and
				// how many of its lanes are hidden.
				this.layout = new ResourceLanesLayout(this.Calendar, this.contentBounds, settings.RealGroupRowHeader && !this.Expanded, hiddenLanes);
			}
			else
				this.RequestRepaint();
		}

		/// <summary>
		/// Places child rows; leaf rows return at once. A row that reaches here is a group, so it
		/// has at least one child.
		/// </summary>
		protected override void OnRepaintRequested(bool value)
		{
			if(this.isLeaf)
				return;

			System.Drawing.Rectangle area = this.contentBounds;
			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
			ResourceView2 view = this.GetResourceView();

			if(settings.ViewStyle == ResourceViewStyle.Lanes)
			{
				// In Lanes style children are stacked at LaneSize × RowCount each and cut at the
				// content bottom. A child is first visible when this row is and the scroll
				// position falls within the child's lanes.
				int rowY = area.Y;

				int rowsBefore = 0;
				for(int firstLeaf = this.GetFirstLeafIndex(), i = 0; i < firstLeaf; i++)
					rowsBefore += view.GetRowByIndex(i).RowCount;

				for(int i = 0; i < this.children.Count; i++)
				{
					ResourceRow row = (ResourceRow)this.children[i];

					System.Drawing.Rectangle rowBounds = System.Drawing.Rectangle.Empty;
					rowBounds.X = area.X;
					rowBounds.Y = rowY;
					rowBounds.Width = area.Width;
					rowBounds.Height = settings.LaneSize * row.RowCount;

					if(rowBounds.Bottom > this.contentBounds.Bottom)
						rowBounds.Height = this.contentBounds.Bottom - rowBounds.Y;

					row.Bounds = rowBounds;
					row.FirstVisible = (this.FirstVisible &&
						(rowsBefore <= view.ScrollPosition.Y &&
						view.ScrollPosition.Y < rowsBefore + row.RowCount));

					rowY += rowBounds.Height;
					rowsBefore += row.RowCount;
				}
			}
			else
			{
				// In Timeline style each child gets an equal share of the height, but at least
				// MinRowSize. Each top and bottom is rounded from its own position, so the heights
				// add up without drift. Example: 100 pixels for 3 children gives heights 33, 34
				// and 33.
				float rowHeight = (float)area.Height / (float)this.children.Count;

				if(rowHeight < settings.MinRowSize)
					rowHeight = settings.MinRowSize;

				for(int i = 0; i < this.children.Count; i++)
				{
					ResourceRow row = (ResourceRow)this.children[i];

					System.Drawing.Rectangle rowBounds = System.Drawing.Rectangle.Empty;
					rowBounds.X = area.X;
					rowBounds.Y = (int)Math.Round(area.Y + i * rowHeight);
					rowBounds.Width = area.Width;
					rowBounds.Height = (int)Math.Round(area.Y + (i + 1) * rowHeight) - rowBounds.Y;
					row.Bounds = rowBounds;
					row.FirstVisible = (this.FirstVisible && i == 0);
				}
			}

			base.OnRepaintRequested(
				value);
		}

		/// <summary>
		/// Rebuilds the child rows, one per resource at the next level under this row's path;
		/// WithResource adds that resource to the path. Each child's constructor builds its own
		/// subtree, and it gets the stored scroll offsets.
		/// </summary>
		public override void Visit()
		{
			ElementList list = new ElementList();
			ICollection childResources = this.Calendar.GetResourcesAtLevel(this.level + 1, this.resources.Resources);

			if(childResources != null)
			{
				ViewElement element = null;
				ResourceCollection2 parentResources = this.resources;
				foreach (Resource resource in childResources)
				{
					ResourceRow row = new ResourceRow(this.Calendar, this, System.Drawing.Rectangle.Empty, parentResources.WithResource(resource), this.level + 1);
					element = (ViewElement)row;
					list.Add(element);
					element.OnScroll(this.scrollX, this.scrollY);
				}
			}

			// Expanded states are copied by position only when the child count is unchanged, so a
			// rebuild with the same resources keeps them.
			if(this.children != null && this.children.Count == list.Count)
				for(int i = 0; i < this.children.Count; i++)
					((ResourceRow)list[i]).Expanded = ((ResourceRow)this.children[i]).Expanded;

			this.children = list;
			// isLeaf depends on the new list, so it is set only after the list is built.
			this.isLeaf = (this.children == null || this.children.Count == 0);

			base.Visit();
		}

		/// <summary>
		/// Builds the time cells of a leaf with the same stepping as DrawLane, but in floating
		/// point, over the union of the lanes shown. The cells feed DateAtPoint, GetCellBounds and
		/// the lanes layout.
		/// </summary>
		private void BuildCells()
		{
			ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
			TimelineSettings timeline = settings.BottomTimelineSettings;
			ItemSettings itemSettings = this.Calendar.ItemSettings;
			ResourceView2 view = this.GetResourceView();
			System.Globalization.Calendar calendar = this.Calendar.GetCalendarSystem();

			this.cells = new List<CellItem>();

			int firstLane = 0;
			int lastLane = this.laneCount - 1;

			System.Drawing.Point scroll = view.ScrollPosition;
			int hiddenRows = scroll.Y;
			int rowOrdinal = 0;

			// count rows to first visible
			while(hiddenRows > 0)
			{
				if(this.GetFirstLeafIndex() <= rowOrdinal && rowOrdinal <= this.GetLastLeafIndex())
					break;

				ResourceRow row = view.GetRowByIndex(rowOrdinal);
				hiddenRows -= row.RowCount;
				rowOrdinal++;
			}

			List<System.Drawing.Rectangle> entries = new List<System.Drawing.Rectangle>();
			if(hiddenRows <= 0)
			{
				// display row header of a group with not expanded rows
				if(!this.Expanded)
					lastLane = firstLane;

				// A collapsed row with a band header gets no lanes, so the method returns with an
				// empty cell list.
				if(this.Expanded || settings.RealGroupRowHeader)
				{
					int laneY = this.contentBounds.Y;

					for(int i = firstLane; i <= lastLane; i++)
					{
						System.Drawing.Rectangle lane = new System.Drawing.Rectangle(this.contentBounds.X, laneY, this.contentBounds.Width, settings.LaneSize);

						if(lane.Bottom > this.contentBounds.Bottom)
							lane.Height = this.contentBounds.Bottom - lane.Y;

						if(settings.ViewStyle == ResourceViewStyle.Timeline)
							lane.Height = this.contentBounds.Height;

						// The last lane of a band-header row that is not the last child is one
						// pixel taller, matching the case where DrawLane skips the bottom line.
						if(i == lastLane && !settings.RealGroupRowHeader && !this.IsLastChild)
							lane.Height += 1;

						entries.Add(lane);
						laneY += settings.LaneSize;
					}
				}
			}
			else
			{
				// display first visible row after scrolling
				firstLane = hiddenRows;
				if(!settings.RealGroupRowHeader) firstLane--;
				int laneY = this.contentBounds.Y;
				laneY += firstLane * settings.LaneSize;

				for(int i = firstLane; i <= lastLane; i++)
				{
					System.Drawing.Rectangle lane = new System.Drawing.Rectangle(this.contentBounds.X, laneY, this.contentBounds.Width, settings.LaneSize);

					if(lane.Bottom > this.contentBounds.Bottom)
						lane.Height = this.contentBounds.Bottom - lane.Y;

					if(i == lastLane && !settings.RealGroupRowHeader && !this.IsLastChild)
						lane.Height += 1;

					entries.Add(lane);
					laneY += settings.LaneSize;
				}
			}

			// calculate range to cover all lanes
			if(entries.Count == 0)
				return;

			System.Drawing.Rectangle area = entries[0];
			for(int i = 1; i < entries.Count; i++)
				area = System.Drawing.Rectangle.Union(area, entries[i]);

			DateTime rangeStart = this.GetRangeStart();
			DateTime rangeEnd = this.GetRangeEnd();

			int width = area.Width;
			long totalTicks = TimelineHelper.GetVisibleTicks(rangeStart, rangeEnd, settings, calendar);

			DateTime firstCell = TimelineHelper.RoundUpToUnit(rangeStart, timeline.Unit, timeline.UnitCount, calendar);
			firstCell = TimelineHelper.NextVisibleTime(firstCell, settings, timeline.Unit, timeline.UnitCount, calendar);
			firstCell += TimelineHelper.GetScaledUnitSpan(timeline.Unit, settings.CellOffset);

			DateTime current = firstCell;

			while (current < rangeEnd)
			{
				DateTime stop = TimelineHelper.AddTimeUnits(current, timeline.Unit, timeline.UnitCount, calendar);
				// stop is the plain end of the unit, and stop1 is that end moved to the next
				// visible time. The stored cell ends at stop and the end check uses stop, while x
				// and the next cell use stop1.
				DateTime stop1 = TimelineHelper.NextVisibleTime(stop, settings, timeline.Unit, timeline.UnitCount, calendar);

				// stop iterating at last visible date
				if (stop > this.GetEndTime() && settings.ShowPaddingDates != IxvoTran.Scheduling.WinForms.State.Enabled)
					break;

				float dstartX = (float)area.Left;
				if(totalTicks != 0)
					dstartX += (float)TimelineHelper.GetVisibleTicks(
						rangeStart, current, settings, calendar) / (float)totalTicks * width;

				float dstartY = (float)area.Top;

				float dendX = (float)area.Left;
				if(totalTicks != 0)
					dendX += (float)TimelineHelper.GetVisibleTicks(
						rangeStart, stop1, settings, calendar) / (float)totalTicks * width;

				float dendY = (float)area.Bottom;

				if(this.Calendar.IsRightToLeft)
				{
					float temp = area.Right - (dstartX - area.Left);
					dstartX = area.Right - (dendX - area.Left);
					dendX = temp;
				}

				// store complete cell
				DateTime cellStart = current;
				DateTime cellEnd = stop;

				System.Drawing.RectangleF cellRect = System.Drawing.RectangleF.FromLTRB(dstartX, dstartY, dendX, dendY);
				// Empty cells are dropped, and each kept cell is shrunk by the item padding at top
				// and bottom, less 2 pixels on each side.
				if (cellRect.Width > 0 && cellRect.Height > 0)
				{
					cellRect.Y += itemSettings.RealPaddingTop - 2;
					cellRect.Height -= (itemSettings.RealPaddingTop - 2 + (itemSettings.RealPaddingBottom - 2));

					this.cells.Add(new ViewSpan(cellStart, cellEnd, cellRect));
				}

				current = stop1;
			}

			// add first partial cell
			if(firstCell > rangeStart)
			{
				// The partial cell starts one unit before firstCell, moved back to the previous
				// visible time, but it is stored from rangeStart. It is clamped to the content
				// bounds like the drawn one and gets no padding.
				DateTime partStart = TimelineHelper.SubtractTimeUnits(firstCell, timeline.Unit, timeline.UnitCount, calendar);
				partStart = TimelineHelper.PreviousVisibleTime(partStart, settings, timeline.Unit, timeline.UnitCount, calendar);

				float dstartX = (float)area.Left;
				if(totalTicks != 0)
					dstartX += (float)TimelineHelper.GetVisibleTicks(
						rangeStart, partStart, settings, calendar) / (float)totalTicks * width;

				float dstartY = (float)area.Top;

				float dendX = (float)area.Left;
				if(totalTicks != 0)
					dendX += (float)TimelineHelper.GetVisibleTicks(
						rangeStart, firstCell, settings, calendar) / (float)totalTicks * width;

				float dendY = (float)area.Bottom;

				if (this.Calendar.IsRightToLeft)
				{
					float temp = area.Right - (dstartX - area.Left);
					float temp2 = area.Right - (dendX - area.Left);

					if (temp < this.contentBounds.Left)
						temp = this.contentBounds.Left;

					dstartX = temp2;
					dendX = temp;

					if (dendX > contentBounds.Right)
						dendX = this.contentBounds.Right;
				}
				else if (dstartX < this.contentBounds.Left)
					dstartX = this.contentBounds.Left;

				System.Drawing.RectangleF partRect = System.Drawing.RectangleF.FromLTRB(dstartX, dstartY, dendX, dendY);
				this.cells.Insert(0, new ViewSpan(rangeStart, firstCell, partRect));
			}
		}

		/// <summary>
		/// Sets laneCount. A leaf gets the largest number of its items that overlap; a group gets
		/// the sum of its children's RowCount, computed after each child's own count.
		/// </summary>
		public void ComputeLaneCount()
		{
			if(this.isLeaf)
			{
				ResourceViewSettings settings = this.Calendar.ResourceViewSettings;
				TimelineSettings timeline = settings.BottomTimelineSettings;
				System.Globalization.Calendar calendar = this.Calendar.GetCalendarSystem();

				this.laneCount = 1;

				// A collapsed expandable row, or any row with collisions disabled, keeps a single
				// lane.
				if(settings.RealExpandableRows && !this.Expanded)
					return;

				if(settings.EnableCollisions == IxvoTran.Scheduling.WinForms.State.Disabled)
					return;

				List<ScheduledItemEntry> entries = this.GetItems();
				// The items are sorted so the sweep below meets them in order.
				entries.Sort((first, second) => first.CompareEntries(second, true));

				// calculate tick offset of shortest tick distance
				float labelWidth = TimelineHelper.GetTimelineLabelWidth(this.Calendar);
				DateTime start = this.GetStartTime();
				DateTime next = TimelineHelper.AddTimeUnits(start, timeline.Unit, timeline.UnitCount, calendar);
				long unitTicks = next.Ticks - start.Ticks;

				Graphics graphics = this.Calendar.CreateGraphics();

				Hashtable itemEnds = new Hashtable();

				int maxCount = 1;

				// Sweep: before an item is added, items whose end is at or before its start are
				// dropped; the largest number left active is the lane count. Example: A 9–11, B
				// 10–12, C 11–13; when C arrives A is dropped, leaving B and C, so 2 lanes.
				foreach(ScheduledItemEntry entry in entries)
				{
					Item item = entry.Item;

					// empty?
					if(itemEnds.Count == 0)
					{
						DateTime end = TimelineHelper.GetResourceItemEnd(item, this.Calendar, graphics, labelWidth, unitTicks);
						itemEnds.Add(item, end);
					}
					else
					{
						DateTime itemStart = item.StartTime;
						ArrayList finished = new ArrayList();

						foreach(Item other in itemEnds.Keys)
							if((DateTime)itemEnds[other] <= itemStart)
								finished.Add(other);

						foreach(Item other in finished)
							itemEnds.Remove(other);

						DateTime end = TimelineHelper.GetResourceItemEnd(item, this.Calendar, graphics, labelWidth, unitTicks);
						itemEnds.Add(item, end);

						maxCount = Math.Max(maxCount, itemEnds.Count);
					}
				}

				graphics.Dispose();
				this.laneCount = maxCount;
			}
			else // not leaf
			{
				this.laneCount = 0;

				foreach(ResourceRow row in this.children)
				{
					row.ComputeLaneCount();
					this.laneCount += row.RowCount;
				}
			}

			if(this.laneCount < 1)
				this.laneCount = 1;
		}

		#region Interface implementations
		/// <summary>
		/// Start and end times, and the range below, come from the parent, so every row in the tree
		/// shares the view's time frame.
		/// </summary>
		public override DateTime GetStartTime()
		{
			return this.Parent.GetStartTime();
		}

		public override DateTime GetEndTime()
		{
			return this.Parent.GetEndTime();
		}

		/// <summary>
		/// First and last resource are both this row's resource at its level.
		/// </summary>
		public override Resource GetFirstResource()
		{
			return this.Resource;
		}

		public override Resource GetLastResource()
		{
			return this.Resource;
		}

		public override DateTime GetRangeStart()
		{
			return this.Parent.GetRangeStart();
		}

		public override DateTime GetRangeEnd()
		{
			return this.Parent.GetRangeEnd();
		}
		#endregion

		/// <summary>
		/// The offsets are kept so children created by a later Visit start at the current scroll
		/// position.
		/// </summary>
		public override void OnScroll(int x, int y)
		{
			this.scrollX = x;
			this.scrollY = y;

			base.OnScroll(x, y);
		}

		/// <summary>
		/// Fetches item entries for this row's resource path from the view start to its end, or to
		/// the range end when padding dates are shown and the range ends later.
		/// </summary>
		private List<ScheduledItemEntry> GetItems()
		{
			DateTime start = this.GetStartTime();
			DateTime end = this.GetEndTime();

			if(this.Calendar.ResourceViewSettings.ShowPaddingDates == IxvoTran.Scheduling.WinForms.State.Enabled)
			{
				DateTime rangeEnd = this.GetRangeEnd();
				if(end < rangeEnd)
					end = rangeEnd;
			}

			return this.Calendar.GetItemEntries(
				start, end, this.resources);
		}

		/// <summary>
		/// Walks up the parents to the nearest ResourceView2; the row must sit under one.
		/// </summary>
		private ResourceView2 GetResourceView()
		{
			ViewElement element = this.Parent;

			while(!(element is ResourceView2))
				element = element.Parent;

			return element as ResourceView2;
		}

		/// <summary>
		/// Numbers the tree in pre-order. Every row gets the next rowIndex; leaves also get the
		/// next leafIndex and are added to leaves, where Dictionary.Add throws on a repeated key.
		/// Example: group G with leaves A and B gives G row 0, A row 1 leaf 0, B row 2 leaf 1.
		/// </summary>
		public void AssignRowIndices(ref int nextRow, ref int nextLeaf, Dictionary<int, ResourceRow> leaves)
		{
			this.rowIndex = nextRow;
			nextRow = nextRow + 1;

			if(this.isLeaf)
			{
				this.leafIndex = nextLeaf;
				leaves.Add(this.leafIndex, this);
				nextLeaf = nextLeaf + 1;
				return;
			}

			foreach(ViewElement child in this.children)
				((ResourceRow)child).AssignRowIndices(ref nextRow, ref nextLeaf, leaves);
		}

		/// <summary>
		/// Depth-first search for the leaf whose leafIndex equals ordinal; result is set only on
		/// success.
		/// </summary>
		public bool FindByOrdinal(int ordinal, ref ResourceRow result)
		{
			if(this.isLeaf)
			{
				if(this.leafIndex == ordinal)
				{
					result = this;
					return true;
				}
			}
			else
			{
				foreach(ViewElement child in this.children)
					if(((ResourceRow)child).FindByOrdinal(ordinal, ref result))
						return true;
			}

			return false;
		}

		/// <summary>
		/// Depth-first search for the row whose resource path equals the given array by
		/// ResourceCollection2.Equals, checking this row before its children.
		/// </summary>
		public bool FindByResources(Resource[] resources, ref ResourceRow result)
		{
			if(this.resources.Equals(resources))
			{
				result = this;
				return true;
			}

			foreach(ViewElement child in this.children)
				if(((ResourceRow)child).FindByResources(resources, ref result))
					return true;

			return false;
		}

		/// <summary>
		/// A group's first and last leaf come from its first and last child in turn; a row that is
		/// not a leaf has at least one child.
		/// </summary>
		private int GetFirstLeafIndex()
		{
			if(this.isLeaf)
				return this.leafIndex;
			else
				return ((ResourceRow)this.children[0]).GetFirstLeafIndex();
		}

		private int GetLastLeafIndex()
		{
			if(this.isLeaf)
				return this.leafIndex;
			else
				return ((ResourceRow)this.children[this.children.Count - 1]).GetLastLeafIndex();
		}

		private bool IsLastChild
		{
			get
			{
				return this.Parent.Children[this.Parent.Children.Count - 1] == this;
			}
		}

		public override System.Drawing.Rectangle HeaderBounds
		{
			get
			{
				return this.headerBounds;
			}
		}

		public override System.Drawing.Rectangle ContentsBounds
		{
			get
			{
				return this.contentBounds;
			}
		}

		public override IList<ViewElement> Children
		{
			get
			{
				return this.children;
			}
		}

		/// <summary>
		/// Lanes this row takes up. A collapsed expandable leaf takes 1. Other leaves take
		/// laneCount, plus 1 for the band header when there is no vertical group header. A group
		/// takes one per child in Timeline style, or laneCount, its children's total, in Lanes
		/// style.
		/// </summary>
		public override int RowCount
		{
			get
			{
				ResourceViewSettings settings = this.Calendar.ResourceViewSettings;

				if(this.isLeaf)
				{
					if(settings.RealExpandableRows && !this.Expanded)
						return 1;

					if(settings.RealGroupRowHeader)
						return this.laneCount;
					else return this.laneCount + 1;
				}
				else
				{
					if(settings.ViewStyle == ResourceViewStyle.Timeline)
						return this.children.Count;
					else return this.laneCount;
				}
			}
		}

		/// <summary>
		/// Timeline style always reports expanded. Setting the value only stores it; lanes and
		/// layout change at the next ComputeLaneCount and UpdateLayout.
		/// </summary>
		public bool Expanded
		{
			get
			{
				if (this.Calendar.ResourceViewSettings.ViewStyle == ResourceViewStyle.Timeline)
					return true;

				return this.expanded;
			}
			set
			{
				if(this.expanded == value) return;

				this.expanded = value;
			}
		}

		public Resource Resource
		{
			get
			{
				return this.resources.Resources[this.level];
			}
		}

		public bool FirstVisible
		{
			get
			{
				return this.firstVisible;
			}
			set
			{
				this.firstVisible = value;
			}
		}
	}
}
