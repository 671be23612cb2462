/*
 * Builds, lays out, paints and hit-tests one list-view section of the calendar. The section owns
 * one ListViewGroup per resource, or a single group when there is no group collection. The
 * constructor calls Visit to create the groups before bounds are assigned. UpdateLayout carves the
 * client area into main header, footer, header and subheader strips plus a contents rectangle,
 * then requests a repaint; OnRepaintRequested uses contentsBounds and the scroll position to place
 * every group. PaintChildren draws the strips with custom-draw hooks before and after the default
 * drawing, then paints the groups and a header shadow. The visible row and column counts default
 * to settings until OnScroll stores explicit values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Scrolling works in whole cells or groups, not pixels. When the orientation is vertical, the
	/// first group's cells run down the header rows and the groups sit side by side as columns.
	/// When it is horizontal, the cells run across and the groups stack as rows.
	/// </summary>
	internal class ListViewSection : ViewElementBase
	{
		/// <summary>
		/// Date passed to every group created in Visit and used to format the main header and
		/// footer texts.
		/// </summary>
		private DateTime date;
		/// <summary>
		/// Value -1 means no count has been set yet, so VisibleRowCount falls back to the settings;
		/// OnScroll replaces it.
		/// </summary>
		private int visibleRowCount;
		private int visibleColumnCount;
		/// <summary>
		/// Backing list for Children, replaced on every Visit call; the First and Last accessors
		/// below depend on it holding groups in creation order.
		/// </summary>
		private ElementList children;
		/// <summary>
		/// Strip rectangles computed by UpdateLayout in the section's coordinates; any strip that
		/// is disabled stays Rectangle.Empty and is skipped when painting.
		/// </summary>
		private Rectangle mainHeaderRow;
		private Rectangle footerRow;
		private Rectangle headerRow;
		private Rectangle subheaderRow;
		/// <summary>
		/// Area left after every strip and border has been removed; OnRepaintRequested divides it
		/// among the groups.
		/// </summary>
		private Rectangle contentsBounds;

		#region Constructors

		public ListViewSection(
			WinForms.Calendar calendar, ViewElement parent,
			Rectangle bounds, System.DateTime date) : 
			base(calendar, parent)
		{
			// The date and the -1 counts must be set before Visit, because Visit passes both to
			// each new group.
			this.date = date;
			visibleRowCount = -1;
			visibleColumnCount = -1;
			Visit();

			// Bounds is set after the groups exist, so any layout triggered by the assignment can
			// position them.
			Bounds = bounds;
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws in a fixed order: background, main header, footer, header cells, subheader cells
		/// with their subdivisions, child groups and then the shadow. Each element first offers
		/// itself to drawing listeners; when a listener reports it handled the element, the default
		/// painting is skipped. The post-draw event is raised either way.
		/// </summary>
		public override void PaintChildren(RenderContext args)
		{
			// Background
			WinForms.ListViewSettings settings
				= Calendar.ListViewSettings;
			Rectangle bounds = ClientBounds;
			Style style = settings.Style;

			Painter p = new Painter(args.Target,
				Calendar.ImageList);
			p.FillBackground(bounds, style, args.FillBrush);
			p.DrawBorder(bounds, style);
			// The style image is drawn only in the contents area, not behind the header strips.
			p.DrawImage(contentsBounds, style);

			// Size of each grid cell
			int visibleCells = settings.IsVertical ?
				VisibleRowCount : VisibleColumnCount;
			// A cell gets an equal float share of the header length less one pixel. With a header
			// height of 101 and 4 visible cells, cellSize is 25.
			float cellSize;
			int viewPos;
			if (settings.IsVertical)
			{
				cellSize = (float)(headerRow.Height - 1) / visibleCells;
				// viewPos is the index of the first visible cell inside the first group, so header
				// cell i shows cell viewPos + i.
				viewPos = ScrollPosition.Y;
			}
			else
			{
				cellSize = (float)(headerRow.Width - 1) / visibleCells;
				viewPos = ScrollPosition.X;
			}

			// Main header
			if (!this.mainHeaderRow.IsEmpty && 
				this.mainHeaderRow.Width > 0 &&
				this.mainHeaderRow.Height > 0)
			{
				// The main header and footer pass index 0 and the section date to listeners,
				// because neither belongs to a single cell.
				bool drawn = false;
				if (Calendar.HasDrawingListeners())
					drawn = Calendar.CustomDrawElement(WinForms.CustomDrawElements.ListViewMainHeader,
						style, mainHeaderRow, "", args.Target,
						0, date, TimeSpan.Zero, TimeSpan.Zero);

				if (!drawn)
				{
					p.FillHeaderBackground(mainHeaderRow, style, args.FillBrush);
					p.DrawHeaderBorder(mainHeaderRow, style);
					string text = "";
					if (!string.IsNullOrEmpty(
						settings.MainHeaderFormat))
						text = date.ToString(
							settings.MainHeaderFormat,
							Calendar.GetDateTimeFormat()).Trim();					
					text = Calendar.CustomizeElementText(WinForms.CalendarTextElements.ListViewMainHeader, text,
						0, date, TimeSpan.Zero, TimeSpan.Zero);

					if (settings.RotateHeaderTexts == WinForms.State.Disabled)
						p.DrawHeaderText(text, mainHeaderRow, style);					
					else
					{
						// For rotated text the rectangle keeps its origin but swaps width and
						// height, so the rotated drawing gets the strip's length as its height.
						Rectangle r = mainHeaderRow;
						r.Height = mainHeaderRow.Width;
						r.Width = mainHeaderRow.Height;
						p.DrawHeaderTextRotated(text, r, style);
					}
				}

				if (Calendar.HasDrawListeners())
					Calendar.RaiseCustomDrawElement(WinForms.CustomDrawElements.ListViewMainHeader,
						style, mainHeaderRow, "", args.Target,
						0, date, TimeSpan.Zero, TimeSpan.Zero);
			}

			// Footer
			if (!this.footerRow.IsEmpty &&
				this.footerRow.Width > 0 &&
				this.footerRow.Height > 0)
			{
				bool drawn = false;
				if (Calendar.HasDrawingListeners())
					drawn = Calendar.CustomDrawElement(WinForms.CustomDrawElements.ListViewFooter,
						style, footerRow, "", args.Target,
						0, date, TimeSpan.Zero, TimeSpan.Zero);

				if (!drawn)
				{
					p.FillHeaderBackground(footerRow, style, args.FillBrush);
					p.DrawHeaderBorder(footerRow, style);
					string text = "";
					if (!string.IsNullOrEmpty(
						settings.FooterFormat))
						text = date.ToString(
							settings.FooterFormat,
							Calendar.GetDateTimeFormat()).Trim();					
					text = Calendar.CustomizeElementText(WinForms.CalendarTextElements.ListViewFooter, text,
						0, date, TimeSpan.Zero, TimeSpan.Zero);

					if (settings.RotateHeaderTexts == WinForms.State.Disabled)
						p.DrawHeaderText(text, footerRow, style);					
					else
					{
						Rectangle r = footerRow;
						r.Height = footerRow.Width;
						r.Width = footerRow.Height;
						p.DrawHeaderTextRotated(text, r, style);
					}
				}

				if (Calendar.HasDrawListeners())
					Calendar.RaiseCustomDrawElement(WinForms.CustomDrawElements.ListViewFooter,
						style, footerRow, "", args.Target,
						0, date, TimeSpan.Zero, TimeSpan.Zero);
			}

			// Header
			if (!this.headerRow.IsEmpty &&
				this.headerRow.Width > 0 &&
				this.headerRow.Height > 0)
			{
				bool drawn = false;
				if (Calendar.HasDrawingListeners())
					drawn = Calendar.CustomDrawElement(WinForms.CustomDrawElements.ListViewHeader,
						style, headerRow, "", args.Target, 0,
						DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);

				if (!drawn)
				{
					// With SubheaderPerCell set, the whole-row background is skipped here and each
					// cell paints its own background below.
					if ((settings.HeaderStyle &
						WinForms.ListViewHeaderStyles.SubheaderPerCell) == 0)
					{
						p.FillHeaderBackground(headerRow, style, args.FillBrush);
						p.DrawHeaderBorder(headerRow, style);
					}

					for (int i = 0; i < visibleCells; i++)
					{
						// Header cells take their dates from the first group's cells, so every
						// group is expected to have cells at the same positions.
						System.DateTime date = Children[0].Children[viewPos + i].GetStartTime();

						// In a horizontal right-to-left layout the slot is mirrored. With 4
						// visible cells, i = 0 draws in slot 3 while still using the date of cell
						// viewPos + 0.
						int myi = i;
						if (settings.IsHorizontal && Calendar.IsRightToLeft)
							myi = visibleCells - myi - 1;

						// Compute the bounds of each header cell
						Rectangle cellBounds = Rectangle.Empty;
						if (settings.IsVertical)
						{
							cellBounds.X = (int)Math.Round((double)headerRow.Left);
							// With Top = 0 and cellSize = 25, slot 0 spans Y 0 to 25 (height 26).
							// Slot 1 starts at 25, and the adjustment below moves it to 26 with
							// height 25, so neighbouring cells do not overlap.
							cellBounds.Y = (int)Math.Round((double)(headerRow.Top + myi * cellSize));
							cellBounds.Width = headerRow.Width;
							cellBounds.Height =
								(int)Math.Round((double)(headerRow.Top + (myi + 1) * cellSize)) - cellBounds.Y + 1;

							if (myi > 0)
							{
								++cellBounds.Y;
								--cellBounds.Height;
							}
						}
						else
						{
							// The horizontal branch stores the cell's length in Height and its
							// thickness in Width. The swap into cellBoundsCopy below turns this
							// into a real screen rectangle, while cellBounds keeps the rotated
							// form for rotated text.
							cellBounds.X = (int)Math.Round((double)(headerRow.Left + myi * cellSize));
							cellBounds.Y = (int)Math.Round((double)headerRow.Top);
							cellBounds.Width = headerRow.Height;
							cellBounds.Height =
								(int)Math.Round((double)(headerRow.Left + (myi + 1) * cellSize)) - cellBounds.X + 1;
							if (myi > 0)
							{
								++cellBounds.X;
								--cellBounds.Height;
							}							
						}

						string text = "";
						// Text is produced only when the Title flag is set; otherwise the
						// customization hook receives an empty string.
						if ((settings.HeaderStyle &
							WinForms.ListViewHeaderStyles.Title) > 0)
							text = date.ToString(
								settings.TitleFormat,
								Calendar.GetDateTimeFormat()).Trim();						
						text = Calendar.CustomizeElementText(WinForms.CalendarTextElements.ListViewHeader, text,
							viewPos + myi, date, TimeSpan.Zero, TimeSpan.Zero);

						Rectangle cellBoundsCopy = cellBounds;
						if (settings.IsHorizontal)
						{
							int temp = cellBoundsCopy.Height;
							cellBoundsCopy.Height = cellBoundsCopy.Width;
							cellBoundsCopy.Width = temp;
						}

						bool drawn2 = false;
						if (Calendar.HasDrawingListeners())
							drawn2 = Calendar.CustomDrawElement(WinForms.CustomDrawElements.ListViewHeaderCell,
								style, cellBoundsCopy, text, args.Target,
								viewPos + myi, date, TimeSpan.Zero, TimeSpan.Zero);

						if (!drawn2)
						{
							if ((settings.HeaderStyle &
								WinForms.ListViewHeaderStyles.SubheaderPerCell) > 0)
							{
								p.FillHeaderBackground(cellBoundsCopy, style, args.FillBrush);
								p.DrawHeaderBorder(cellBoundsCopy, style);
							}

							// The border widths are passed negated, so the text rectangle shrinks
							// inside the header border.
							cellBounds = ScheduleHelpers.ClampRectangleToCenter(cellBounds,
								-style.HeaderBorderLeftWidth,
								-style.HeaderBorderTopWidth,
								-style.HeaderBorderRightWidth,
								-style.HeaderBorderBottomWidth);
							// Vertical layouts, and horizontal layouts without rotation, draw
							// upright text. When rotation is enabled in a vertical layout, the
							// border-trimmed cellBounds is used; otherwise it is the untrimmed
							// screen rectangle cellBoundsCopy. Only horizontal plus enabled
							// rotation draws rotated text.
							if (settings.IsVertical ||
								settings.RotateHeaderTexts != WinForms.State.Enabled)
							{
								if (settings.RotateHeaderTexts == WinForms.State.Enabled)
									p.DrawHeaderText(text, cellBounds, style);
								else
									p.DrawHeaderText(text, cellBoundsCopy, style);
							}
							else
								p.DrawHeaderTextRotated(text, cellBounds, style);

						}

						if (Calendar.HasDrawListeners())
							Calendar.RaiseCustomDrawElement(WinForms.CustomDrawElements.ListViewHeaderCell,
								style, cellBoundsCopy, text, args.Target,
								viewPos + myi, date, TimeSpan.Zero, TimeSpan.Zero);
					}
				}

				if (Calendar.HasDrawListeners())
					Calendar.RaiseCustomDrawElement(WinForms.CustomDrawElements.ListViewHeader,
						style, headerRow, "", args.Target, 0,
						DateTime.MinValue, TimeSpan.Zero, TimeSpan.Zero);
			}

			// Subheader
			if (!this.subheaderRow.IsEmpty &&
				this.subheaderRow.Width > 0 &&
				this.subheaderRow.Height > 0)
			{
				// Each visible cell gets a subheader block. The cell's own span is then split into
				// SubHeaderDivisions slots, each with tick lines and a label.
				for (int i = 0; i < visibleCells; i++)
				{
					ViewElement cell = Children[0].Children[viewPos + i];
					System.DateTime cellStart = cell.GetStartTime();
					System.DateTime cellEnd = cell.GetEndTime();
					
					// The same mirroring as in the header loop, so a subheader block stays aligned
					// with its header cell.
					int myi = i;
					if (settings.IsHorizontal && Calendar.IsRightToLeft)
						myi = visibleCells - myi - 1;

					// Compute the bounds of each subheader cell
					Rectangle subBounds = Rectangle.Empty;
					if (settings.IsVertical)
					{
						subBounds.X = (int)Math.Round(
							(double)subheaderRow.Left);
						subBounds.Y = (int)Math.Round(
							(double)(subheaderRow.Top + myi * cellSize));
						subBounds.Width = subheaderRow.Width;
						subBounds.Height = (int)Math.Round(
							(double)(subheaderRow.Top + (myi + 1) * cellSize)) - subBounds.Y + 1;
						
						if (myi > 0)
						{
							++subBounds.Y;
							--subBounds.Height;
						}
					}
					else
					{
						subBounds.X = (int)Math.Round(
							(double)(subheaderRow.Left + myi * cellSize));
						subBounds.Y = (int)Math.Round(
							(double)subheaderRow.Top);
						subBounds.Width = subheaderRow.Height;
						subBounds.Height = (int)Math.Round(
							(double)(subheaderRow.Left + (myi + 1) * cellSize)) - subBounds.X + 1;

						if (myi > 0)
						{
							++subBounds.X;
							--subBounds.Height;
						}
					}

					Rectangle boundsCopy = subBounds;
					if (settings.IsHorizontal)
					{
						int temp = boundsCopy.Height;
						boundsCopy.Height = boundsCopy.Width;
						boundsCopy.Width = temp;
					}


					bool drawn = false;
					if (Calendar.HasDrawingListeners())
						drawn = Calendar.CustomDrawElement(WinForms.CustomDrawElements.ListViewSubHeader,
							style, boundsCopy, "", args.Target,
							myi, cellStart, TimeSpan.Zero, TimeSpan.Zero);

					if (!drawn)
					{
						p.FillHeaderBackground(boundsCopy, style, args.FillBrush);
						p.DrawHeaderBorder(boundsCopy, style);
					}

					if (Calendar.HasDrawListeners())
						Calendar.RaiseCustomDrawElement(WinForms.CustomDrawElements.ListViewSubHeader,
							style, boundsCopy, "", args.Target,
							myi, cellStart, TimeSpan.Zero, TimeSpan.Zero);
					
					// From here on subBounds holds the real screen rectangle, which the
					// subdivision geometry starts from.
					subBounds = boundsCopy;

					// Draw subpdivision headers
					int subdiv = settings.SubHeaderDivisions;

					WinForms.ItemSettings itemSettings = Calendar.ItemSettings;
					// Along the cell axis the subdivisions follow the subheader block. Across it
					// they follow the cell's own bounds, shifted by the first group's offset
					// because cell bounds are relative to that group, and shrunk by the item
					// padding.
					Rectangle subdivisions = subBounds;
					if (settings.Orientation == WinForms.Orientation.Vertical)
					{
						subdivisions.X = cell.Bounds.X;
						subdivisions.Width = cell.Bounds.Width - 2;
						subdivisions.X += Children[0].Bounds.X;
						subdivisions.X += itemSettings.RealPaddingLeft;
						subdivisions.Width -=
							itemSettings.RealPaddingLeft +
							itemSettings.RealPaddingRight;
					}
					else
					{
						subdivisions.Y = cell.Bounds.Y;
						subdivisions.Height = cell.Bounds.Height - 2;
						subdivisions.Y += Children[0].Bounds.Y;
						subdivisions.Y += itemSettings.RealPaddingTop;
						subdivisions.Height -=
							itemSettings.RealPaddingTop +
							itemSettings.RealPaddingBottom;
					}

					for (int j = 0; j < subdiv; j++)
					{
						Rectangle cbounds = subdivisions;

						// Remove the bounds of the headers if available
						if (settings.Orientation == WinForms.Orientation.Vertical)
						{
							if (settings.CellSettings.HeaderPosition == WinForms.Position.Left ||
								settings.CellSettings.HeaderPosition == WinForms.Position.Right)
							{
								Rectangle r = cell.HeaderBounds;
								if (settings.CellSettings.HeaderPosition == WinForms.Position.Left)
								{
									cbounds.X += r.Width;
									cbounds.Width -= r.Width;
								}
								else
									cbounds.Width -= r.Width;
							}
						}
						else
						{
							if (settings.CellSettings.HeaderPosition == WinForms.Position.Top ||
								settings.CellSettings.HeaderPosition == WinForms.Position.Bottom)
							{
								Rectangle r = cell.HeaderBounds;
								if (settings.CellSettings.HeaderPosition == WinForms.Position.Top)
								{
									cbounds.Y += r.Height;
									cbounds.Height -= r.Height;
								}
								else
									cbounds.Height -= r.Height;
							}
						}

						// A negative size here means the padding and cell header consumed the
						// whole cell, and the subdivisions of that slot are skipped.
						if (cbounds.Width >= 0 && cbounds.Height >= 0)
						{

							double size = 0;
							if (settings.IsVertical)
								size = (double)cbounds.Height / subdiv;
							else
								size = (double)cbounds.Width / subdiv;

							int myj = j;
							if (settings.IsHorizontal && Calendar.IsRightToLeft)
								myj = subdiv - j - 1;

							// Subdivision dates divide the cell's time span evenly, multiplying
							// before dividing in ticks. A cell from 8:00 to 12:00 with 4 divisions
							// gives 8:00, 9:00, 10:00 and 11:00.
							System.DateTime date = new System.DateTime(
								cellStart.Ticks + (cellEnd.Ticks - cellStart.Ticks) * j / subdiv);

							Rectangle newCell = Rectangle.Empty;
							if (settings.IsVertical)
							{
								// Math.Floor is used here, unlike Math.Round in the header loop,
								// so subdivision edges may differ by one pixel from header cell
								// edges.
								newCell.X = (int)Math.Floor((double)cbounds.Left);
								newCell.Y = (int)Math.Floor(cbounds.Top + myj * size);
								newCell.Width = cbounds.Width;
								newCell.Height =
									(int)Math.Floor(cbounds.Top + (myj + 1) * size) - newCell.Y + 1;
							}
							else
							{
								newCell.X = (int)Math.Floor(cbounds.Left + myj * size);
								newCell.Y = (int)Math.Floor((double)cbounds.Top);
								newCell.Width = cbounds.Height;
								newCell.Height =
									(int)Math.Floor(cbounds.Left + (myj + 1) * size) - newCell.X + 1;
							}

							boundsCopy = newCell;
							if (settings.IsHorizontal)
							{
								int temp = boundsCopy.Height;
								boundsCopy.Height = boundsCopy.Width;
								boundsCopy.Width = temp;
							}

							// Only the first slot draws a leading tick. Every slot draws a
							// trailing tick, so interior boundaries get one line each. Each tick
							// covers only half the subheader thickness.
							if (myj == 0)
							{
								if (settings.IsHorizontal)
									p.DrawLine(
										boundsCopy.Left,
										boundsCopy.Y + boundsCopy.Height / 2,
										boundsCopy.Left, boundsCopy.Bottom - 1, style);
								else
								{
									if (Calendar.IsRightToLeft)
										p.DrawLine(
											boundsCopy.X + boundsCopy.Width / 2, boundsCopy.Top,
											boundsCopy.Left, boundsCopy.Top, style);
									else
										p.DrawLine(
											boundsCopy.X + boundsCopy.Width / 2,
											boundsCopy.Top, boundsCopy.Right - 1, boundsCopy.Top, style);
								}
							}

							if (settings.IsHorizontal)
								p.DrawLine(
									boundsCopy.Right,
									boundsCopy.Y + boundsCopy.Height / 2,
									boundsCopy.Right, boundsCopy.Bottom - 1, style);
							else
							{
								if (Calendar.IsRightToLeft)
									p.DrawLine(
										boundsCopy.X + boundsCopy.Width / 2, boundsCopy.Bottom,
										boundsCopy.Left, boundsCopy.Bottom, style);
								else
									p.DrawLine(
										boundsCopy.X + boundsCopy.Width / 2,
										boundsCopy.Bottom, boundsCopy.Right - 1, boundsCopy.Bottom, style);
							}

							string text = date.ToString(
								settings.SubTitleFormat,
								Calendar.GetDateTimeFormat()).Trim();							
							// When the sub-title format equals one specific resource string, the
							// label becomes just the first character of the date formatted with
							// another resource format.
							if (settings.SubTitleFormat == StringResources.GetString(20617))
								text = date.ToString(
									StringResources.GetString(20580),
									Calendar.GetDateTimeFormat())[0].ToString();							
							text = Calendar.CustomizeElementText(WinForms.CalendarTextElements.ListViewSubHeader,
								text, myj, date, TimeSpan.Zero, TimeSpan.Zero);

							// newCell is border-trimmed for text after boundsCopy has already been
							// taken from it untrimmed, so listeners and unrotated text get the
							// full slot.
							newCell = ScheduleHelpers.ClampRectangleToCenter(newCell,
								-style.HeaderBorderLeftWidth,
								-style.HeaderBorderTopWidth,
								-style.HeaderBorderRightWidth,
								-style.HeaderBorderBottomWidth);

							drawn = false;
							if (Calendar.HasDrawingListeners())
								drawn = Calendar.CustomDrawElement(WinForms.CustomDrawElements.ListViewSubHeaderCell,
									style, boundsCopy, text, args.Target,
									myj, date, TimeSpan.Zero, TimeSpan.Zero);

							if (!drawn)
							{
								if (settings.IsVertical ||
									settings.RotateHeaderTexts != WinForms.State.Enabled)
								{
									if (settings.RotateHeaderTexts == WinForms.State.Enabled)
										p.DrawHeaderText(text, newCell, style);
									else
										p.DrawHeaderText(text, boundsCopy, style);
								}
								else
									p.DrawHeaderTextRotated(text, newCell, style);
							}

							if (Calendar.HasDrawListeners())
								Calendar.RaiseCustomDrawElement(WinForms.CustomDrawElements.ListViewSubHeaderCell,
									style, boundsCopy, text, args.Target,
									myj, date, TimeSpan.Zero, TimeSpan.Zero);
						}
					}
				}
			}

			// Child items
			base.PaintChildren(args);

			// Shadow
			if (!args.IsPrinting)
			{
				Rectangle sbounds = this.headerRow;
				
				// The shadow is skipped when printing, when there is no header strip, or when the
				// style is None. It covers the header together with the subheader.
				if (sbounds.Width > 0 && sbounds.Height > 0 &&
					settings.HeaderShadowStyle != ShadowStyle.None)
				{
					if (!this.subheaderRow.IsEmpty)
						sbounds = Rectangle.Union(sbounds, this.subheaderRow);

					// restrict the clip to exlude the header

					Region cr = new Region(ClientBounds);
					cr.Exclude(sbounds);
					Region oldClip = args.Target.Clip;
					cr.Intersect(oldClip);
					args.Target.Clip = cr;

					// draw the shadow

					p.DrawShadow(sbounds, settings.HeaderShadowStyle,
						settings.HeaderShadowColor,
						settings.HeaderShadowOffset);

					// restore the clip

					args.Target.Clip = oldClip;
					cr.Dispose();
					oldClip.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// A group is visible when its index lies inside the scrolled window of groups. Groups
		/// scroll along X in vertical mode and along Y in horizontal mode. With scroll 2 and 3
		/// visible columns, indexes 2 to 4 are visible.
		/// </summary>
		public override bool IsChildVisible(ViewElement element)
		{
			int myi = Children.IndexOf(element);

			int viewPos, lastViewCell;
			if (Calendar.ListViewSettings.IsVertical)
			{
				viewPos = ScrollPosition.X;
				lastViewCell = ScrollPosition.X + VisibleColumnCount - 1;
			}
			else
			{
				viewPos = ScrollPosition.Y;
				lastViewCell = ScrollPosition.Y + VisibleRowCount - 1;
			}

			if (myi >= viewPos && myi <= lastViewCell)
				return true;
			return false;
		}

		/// <summary>
		/// Checks the header cells first. A hit fills the context with the cell's root-relative
		/// bounds and start date and stops the search; otherwise the base hit test runs.
		/// </summary>
		public override void HitTest(Point p, HitTestContext pred)
		{
			WinForms.ListViewSettings settings =
				Calendar.ListViewSettings;

			// pos is the first visible cell index within the first group, matching viewPos in
			// PaintChildren.
			int pos = 0;
			if (settings.IsVertical)
				pos = ScrollPosition.Y;
			else
				pos = ScrollPosition.X;

			if (headerRow.Contains(p))
			{
				float cellSize;
				// The same equal split as in PaintChildren, but without the one-pixel overlap
				// adjustments, so hit rectangles can be one pixel shorter than the painted cells.
				if (settings.IsVertical)
					cellSize = (float)(headerRow.Height - 1) / VisibleRowCount;
				else
					cellSize = (float)(headerRow.Width - 1) / VisibleColumnCount;

				// Iterates settings.RealVisibleCells rather than the stored visible counts used
				// when painting.
				for (int i = 0; i < settings.RealVisibleCells; i++)
				{					
					System.DateTime cellStart = Children[0].Children[pos + i].GetStartTime();

					int myi = i;
					if (settings.IsHorizontal && Calendar.IsRightToLeft)
						myi = VisibleColumnCount - myi - 1;

					Rectangle bounds = Rectangle.Empty;
					if (settings.IsVertical)
					{
						bounds.X = (int)Math.Round(
							(double)headerRow.Left);
						bounds.Y = (int)Math.Round(
							(double)(headerRow.Top + i * cellSize));
						bounds.Width = headerRow.Width;
						bounds.Height =
							(int)Math.Round(
							(double)(headerRow.Top + (i + 1) * cellSize)) - bounds.Y;
							
					}
					else
					{
						bounds.X = (int)Math.Round(
							(double)(headerRow.Left + myi * cellSize));
						bounds.Y = (int)Math.Round(
							(double)headerRow.Top);
						bounds.Width = 
							(int)Math.Round(
							(double)(headerRow.Left + (myi + 1) * cellSize)) - bounds.X;
						bounds.Height = headerRow.Height;

					}

					if (bounds.Contains(p))
					{
						// Adds a flag to whatever the context already holds instead of replacing
						// the result.
						pred.Result |= (HitTestResult)0x4000;
						pred.Bounds = ViewElementBase.ToRootBounds(this, bounds);
						pred.Date = cellStart;
						pred.ShouldStop = true;
						return;
					}
				}
			}

			if (!pred.ShouldStop)
				base.HitTest(p, pred);
		}

		/// <summary>
		/// Double dispatch: the visitor receives this section through its list-specific method.
		/// </summary>
		public override void Accept(ElementVisitor v)
		{
			v.VisitList(this);
		}

		/// <summary>
		/// Computes every strip rectangle and contentsBounds, then requests a repaint so
		/// OnRepaintRequested can place the groups.
		/// </summary>
		public override void UpdateLayout()
		{			
			Rectangle bounds = ClientBounds;
			WinForms.ListViewSettings settings = Calendar.ListViewSettings;
			// A zero-sized client area clears the header, subheader and contents rectangles and
			// returns early. The main header and footer keep their previous values.
			if (bounds.Width == 0 && bounds.Height == 0)
			{
				headerRow = Rectangle.Empty;
				this.subheaderRow = Rectangle.Empty;
				this.contentsBounds = Rectangle.Empty;
				return;
			}

			Style style = settings.Style;
			// The outer border is removed first and then ContentsMargin on every side. The strips
			// are cut from what remains, in the order main header, footer, header and subheader.
			bounds = ScheduleHelpers.ClampRectangleToCenter(bounds, 
				-style.BorderLeftWidth,
				-style.BorderTopWidth, 
				-style.BorderRightWidth,
				-style.BorderBottomWidth);

			bounds =
				Rectangle.Inflate(bounds, -settings.ContentsMargin, -settings.ContentsMargin);

            // Group header

            this.headerRow = Rectangle.Empty;
			// The group header is never given its own rectangle here. Its size only offsets each
			// strip, so the strips leave room for the group headers drawn by the groups.
			int groupHeaderSize = 0;
			if (settings.ShowGroupHeader == WinForms.State.Enabled)
			{
				groupHeaderSize = settings.GroupHeaderSize;
				// A zero GroupHeaderSize means auto: the header font height rounded up plus 4
				// pixels. With no header font the size stays 0.
				if (groupHeaderSize == 0)
				{
					Font font = style.HeaderFont;
					if (font != null)
					{
						Graphics g = Calendar.CreateGraphics();
						groupHeaderSize = (int)Math.Ceiling(font.GetHeight(g)) + 4;
						g.Dispose();
					}
				}
			}

            // Main header

            this.mainHeaderRow = Rectangle.Empty;
            int mainHeaderSize = settings.MainHeaderSize;
            if ((settings.HeaderStyle & 
                WinForms.ListViewHeaderStyles.MainHeader) > 0 &&
                mainHeaderSize > 0)
            {
                // In vertical mode the strips are columns cut from the leading side: the left in
                // LTR, the right in RTL. Each size is first clamped to the remaining width.
                if (settings.IsVertical)
                {
                    if (mainHeaderSize > bounds.Width)
                        mainHeaderSize = bounds.Width;

                    if (Calendar.IsRightToLeft)
                    {
                        this.mainHeaderRow = new Rectangle(
                            bounds.Right - mainHeaderSize, bounds.Y + groupHeaderSize, mainHeaderSize, bounds.Height - groupHeaderSize);
                        // In RTL the strip is taken from the right edge, so only the width shrinks
                        // and X stays put.
                        bounds.Width -= mainHeaderSize;
                    }
                    else
                    {
                        this.mainHeaderRow = new Rectangle(
                            bounds.X, bounds.Y + groupHeaderSize, mainHeaderSize, bounds.Height - groupHeaderSize);
                        bounds.X += mainHeaderSize;
                        bounds.Width -= mainHeaderSize;
                    }

                    if (bounds.Width < 0)
                        bounds.Width = 0;
                }
                else
                {
                    // In horizontal mode the strips are rows cut from the top. RTL only changes
                    // which end of the row the group-header gap is left at.
                    if (mainHeaderSize > bounds.Height)
                        mainHeaderSize = bounds.Height;

                    if (Calendar.IsRightToLeft)
                    {
                        this.mainHeaderRow = new Rectangle(
                            bounds.X, bounds.Y, bounds.Width - groupHeaderSize, mainHeaderSize);
                    }
                    else
                    {
                        this.mainHeaderRow = new Rectangle(
                            bounds.X + groupHeaderSize, bounds.Y, bounds.Width - groupHeaderSize, mainHeaderSize);
                    }

                    bounds.Y += mainHeaderSize;
                    bounds.Height -= mainHeaderSize;
                    if (bounds.Height < 0)
                        bounds.Height = 0;
                }
            }

            // Footer

            this.footerRow = Rectangle.Empty;
            int footerSize = settings.FooterSize;
			if ((settings.HeaderStyle &
                WinForms.ListViewHeaderStyles.Footer) > 0 &&
				footerSize > 0)
			{
				// The footer is cut from the side opposite the main header: the right in LTR, the
				// left in RTL, or the bottom in horizontal mode.
				if (settings.IsVertical)
				{
					if (footerSize > bounds.Width)
						footerSize = bounds.Width;

					if (Calendar.IsRightToLeft)
					{
						this.footerRow = new Rectangle(
							bounds.X, bounds.Y + groupHeaderSize, footerSize, bounds.Height - groupHeaderSize);
						bounds.X += footerSize;
						bounds.Width -= footerSize;
					}
					else
					{
						this.footerRow = new Rectangle(
							bounds.Right - footerSize, bounds.Y + groupHeaderSize, footerSize, bounds.Height - groupHeaderSize);
						bounds.Width -= footerSize;
					}

					if (bounds.Width < 0)
						bounds.Width = 0;					
				}
				else
				{
					if (footerSize > bounds.Height)
						footerSize = bounds.Height;

					if (Calendar.IsRightToLeft)
					{
						this.footerRow = new Rectangle(
							bounds.X, bounds.Bottom - footerSize, bounds.Width - groupHeaderSize, footerSize);
					}
					else
					{
						this.footerRow = new Rectangle(
							bounds.X + groupHeaderSize, bounds.Bottom - footerSize, bounds.Width - groupHeaderSize, footerSize);
					}

					bounds.Height -= footerSize;
					if (bounds.Height < 0)
						bounds.Height = 0;					
				}
			}

            // Header

            int headerSize = settings.HeaderSize;
			// Any header style other than None reserves the header strip, including styles that
			// only ask for a main header or footer.
			if (settings.HeaderStyle != WinForms.ListViewHeaderStyles.None &&
				headerSize > 0)
			{
				if (settings.IsVertical)
				{
					if (headerSize > bounds.Width)
						headerSize = bounds.Width;

					if (Calendar.IsRightToLeft)
					{
						this.headerRow = new Rectangle(
							bounds.Right - headerSize, bounds.Y + groupHeaderSize, headerSize, bounds.Height - groupHeaderSize);
						bounds.Width -= headerSize;
					}
					else
					{
						this.headerRow = new Rectangle(
							bounds.X, bounds.Y + groupHeaderSize, headerSize, bounds.Height - groupHeaderSize);
						bounds.X += headerSize;
						bounds.Width -= headerSize;
					}

					if (bounds.Width < 0)
						bounds.Width = 0;
				}
				else
				{
					if (headerSize > bounds.Height)
						headerSize = bounds.Height;

					if (Calendar.IsRightToLeft)
					{
						this.headerRow = new Rectangle(
							bounds.X, bounds.Y, bounds.Width - groupHeaderSize, headerSize);
					}
					else
					{
						this.headerRow = new Rectangle(
							bounds.X + groupHeaderSize, bounds.Y, bounds.Width - groupHeaderSize, headerSize);
					}

					bounds.Y += headerSize;
					bounds.Height -= headerSize;
					if (bounds.Height < 0)
						bounds.Height = 0;					
				}
			}

            // Sub-header

            this.subheaderRow = Rectangle.Empty;
			int subheaderSize = settings.SubHeaderSize;
			if ((settings.HeaderStyle &
				WinForms.ListViewHeaderStyles.Subheader) > 0 &&
				subheaderSize > 0)
			{
				if (settings.IsVertical)
				{
					if (subheaderSize > bounds.Width)
						subheaderSize = bounds.Width;

					if (Calendar.IsRightToLeft)
					{
						this.subheaderRow = new Rectangle(
							bounds.Right - subheaderSize, bounds.Y+ groupHeaderSize, subheaderSize, bounds.Height - groupHeaderSize);
						bounds.Width -= subheaderSize;
					}
					else
					{
						this.subheaderRow = new Rectangle(
							bounds.X, bounds.Y+ groupHeaderSize, subheaderSize, bounds.Height - groupHeaderSize);
						bounds.X += subheaderSize;
						bounds.Width -= subheaderSize;
					}

					if (bounds.Width < 0)
						bounds.Width = 0;
				}
				else
				{
					if (subheaderSize > bounds.Height)
						subheaderSize = bounds.Height;

					if (Calendar.IsRightToLeft)
					{
						this.subheaderRow = new Rectangle(
							bounds.X, bounds.Y, bounds.Width - groupHeaderSize, subheaderSize);
					}
					else
					{
						this.subheaderRow = new Rectangle(
							bounds.X + groupHeaderSize, bounds.Y, bounds.Width - groupHeaderSize, subheaderSize);
					}

					bounds.Y += subheaderSize;
					bounds.Height -= subheaderSize;
					if (bounds.Height < 0)
						bounds.Height = 0;					
				}
			}

            // Contents

            bounds.Width -= 1;
			bounds.Height -= 1;
			if (bounds.Width > 0 && bounds.Height > 0)
				contentsBounds = bounds;
			else
				contentsBounds = Rectangle.Empty;

			RequestRepaint();
		}

		/// <summary>
		/// Splits contentsBounds evenly among the visible groups and gives every group bounds,
		/// including groups scrolled out of view.
		/// </summary>
		protected override void OnRepaintRequested(bool recurse)
		{
			WinForms.ListViewSettings settings =
				Calendar.ListViewSettings;

			Rectangle bounds = contentsBounds;
			float cellSizeF;
			// With contents 300 pixels wide and 3 visible columns, each group gets 100 pixels.
			if (settings.IsVertical)
				cellSizeF = (float)bounds.Width / VisibleColumnCount;
			else
				cellSizeF = (float)bounds.Height / VisibleRowCount;

			for (int i = 0; i < Children.Count; i++)
			{
				ListViewGroup c = Children[i] as ListViewGroup;

				// Positions are relative to the scroll offset. With scroll 2, group 0 gets myi =
				// -2 and is placed 200 pixels before the contents start, outside the visible area.
				int myi;
				if (settings.IsVertical)
					myi = i - ScrollPosition.X;
				else
					myi = i - ScrollPosition.Y;

				Rectangle newBounds = Rectangle.Empty;
				if (settings.IsVertical)
				{
					// Only vertical mode is mirrored for right-to-left, because there the groups
					// run across the screen.
					if (Calendar.IsRightToLeft)
						myi = VisibleColumnCount - myi - 1;

					newBounds.X = (int)Math.Round(bounds.X +
						myi * cellSizeF);
					newBounds.Y = (int)Math.Round((double)bounds.Y);
					newBounds.Width = (int)Math.Round(bounds.X +
						(myi + 1) * cellSizeF) - newBounds.X;
					newBounds.Height = bounds.Height;
				}
				else
				{
					newBounds.X = (int)Math.Round((double)bounds.X);
					newBounds.Y =
						(int)Math.Round(bounds.Y + myi * cellSizeF);
					newBounds.Width = bounds.Width;
					newBounds.Height = (int)Math.Round(bounds.Y +
						(myi + 1) * cellSizeF) - newBounds.Y;
				}

				c.Bounds = newBounds;
				
			}

			base.OnRepaintRequested(recurse);
		}

		/// <summary>
		/// Rebuilds the group list from the calendar's group collection. Each group gets its list
		/// index, the section date and the cell units, and immediately receives the stored visible
		/// counts, which are still -1 during construction.
		/// </summary>
		public override void Visit()
		{
			children = new ElementList();

			WinForms.ListViewSettings settings = Calendar.ListViewSettings;
			ICollection resources = Calendar.GetGroupCollection();
			// A null collection produces a single group with a null resource, so the section
			// always has at least one child.
			if (resources == null)
			{
				ListViewGroup c = new ListViewGroup(Calendar, this,
					Rectangle.Empty, date, null, Children.Count, settings.CellUnits);
				Children.Add(c);
				c.OnScroll(visibleRowCount, visibleColumnCount);
				return;
			}

			foreach (IxvoTran.Scheduling.Resource r in resources)
			{
				ListViewGroup c = new ListViewGroup(Calendar, this,
					Rectangle.Empty, date, r, Children.Count, settings.CellUnits);
				Children.Add(c);
				c.OnScroll(visibleRowCount, visibleColumnCount);
			}
		}

		/// <summary>
		/// Start and end times come from the first and last groups. With no children the current
		/// time is returned, while the display start and end fall back to the base class.
		/// </summary>
		public override System.DateTime GetStartTime()
		{
			if (children == null ||
				children.Count == 0)
				return DateTime.Now;
			return children.First.GetStartTime();
		}

		public override System.DateTime GetDisplayStart()
		{
			if (children == null ||
				children.Count == 0)
				return base.GetDisplayStart();
			return children.First.GetDisplayStart();
		}

		public override System.DateTime GetDisplayEnd()
		{
			if (children == null ||
				children.Count == 0)
				return base.GetDisplayEnd();

			return children.Last.GetDisplayEnd();
		}

		public override System.DateTime GetEndTime()
		{
			if (children == null ||
				children.Count == 0)
				return DateTime.Now;

			return children.Last.GetEndTime();
		}

		/// <summary>
		/// Returns the resource of the first visible group, found through the scroll position along
		/// the group axis.
		/// </summary>
		public override IxvoTran.Scheduling.Resource GetFirstResource()
		{
			if (children == null ||
				children.Count == 0)
				return null;
            
			int index;
			if (!Calendar.ListViewSettings.IsVertical)
				index = ScrollPosition.Y;
			else
				index = ScrollPosition.X;

			return children[index].GetFirstResource();
		}

		public override IxvoTran.Scheduling.Resource GetLastResource()
		{
			if (children == null ||
				children.Count == 0)
				return null;

			// The last visible group index is the scroll position plus the visible count minus
			// one, along the group axis.
			int index;
			if (!Calendar.ListViewSettings.IsVertical)
				index = ScrollPosition.Y + VisibleRowCount - 1;
			else
				index = ScrollPosition.X + VisibleColumnCount - 1;

			return children[index].GetLastResource();
		}

		public override DateTime GetRangeStart()
		{
			if (children == null ||
				children.Count == 0)
				return DateTime.Now;
			return children.First.GetRangeStart();
		}

		public override DateTime GetRangeEnd()
		{
			if (children == null ||
				children.Count == 0)
				return DateTime.Now;
			return children.Last.GetRangeEnd();
		}

		/// <summary>
		/// When the calendar is grouped and a resource is given, the group whose Resource equals it
		/// decides. If that group accepts the item, the section scrolls so the group is visible and
		/// returns true. Ungrouped drops go to the first group. A resource that matches no group
		/// falls through to the base check.
		/// </summary>
		public override bool CanDropItem(DateTime start, Resource resource, Item item)
		{
			WinForms.ListViewSettings settings = Calendar.ListViewSettings;
			IxvoTran.Scheduling.Resource cr = null;
			if (Calendar.IsGrouped)
				cr = resource;

			if (cr != null)
			{
				for (int i = 0; i < Children.Count; i++)
				{
					ListViewGroup c = Children[i] as ListViewGroup;
					if (c.Resource == cr)
					{
						if (!c.CanDropItem(start, resource, item))
							return false;

						// ensure valid scrolling pos

						int newPos;
						if (settings.IsVertical)
							newPos = ScrollPosition.X;
						else
							newPos = ScrollPosition.Y;

						// A target after the current position becomes the last visible group;
						// otherwise it becomes the first. With 10 groups, VisibleColumns 3,
						// position 0 and target 5, newPos is 3, showing groups 3 to 5.
						if (newPos < i)
							newPos = i - settings.VisibleColumns + 1;
						else
							newPos = i;

						// Clamped to the range 0 to Count minus VisibleColumns. A target already
						// in view ahead of the position, such as position 0 and target 1, gives -1
						// and is clamped back to 0.
						if (newPos > Children.Count - settings.VisibleColumns)
							newPos = Children.Count - settings.VisibleColumns;
						if (newPos < 0)
							newPos = 0;

						if (settings.IsVertical)
							ScrollPosition = new Point(newPos, ScrollPosition.Y);
						else
							ScrollPosition = new Point(ScrollPosition.X, newPos);
						return true;
					}
				}
			}
			else
				return children.First.CanDropItem(start, resource, item);
			
			return base.CanDropItem(start, resource, item);
		}

		/// <summary>
		/// Stores the counts reported by scrolling. From then on VisibleRowCount and
		/// VisibleColumnCount return them instead of deriving values from the settings.
		/// </summary>
		public override void OnScroll(int rows, int columns)
		{
			base.OnScroll(rows, columns);

			visibleRowCount = rows;
			visibleColumnCount = columns;
		}

		public override Rectangle HeaderBounds
		{
			get { return headerRow; }
		}

		public override Rectangle ContentsBounds
		{
			get { return contentsBounds; }
		}

		public override IList<ViewElement> Children
		{
			get { return children; }
		}

		/// <summary>
		/// Rows count cells in vertical mode and groups in horizontal mode. ColumnCount is the
		/// mirror image.
		/// </summary>
		public override int RowCount
		{
			get
			{
				WinForms.ListViewSettings settings = Calendar.ListViewSettings;
				if (settings.IsVertical)
					return settings.NumberOfCells;
				else
					return Calendar.GetGroupCount();
			}
		}

		public override int ColumnCount
		{
			get
			{
				WinForms.ListViewSettings settings = Calendar.ListViewSettings;
				if (settings.IsHorizontal)
					return settings.NumberOfCells;
				else
					return Calendar.GetGroupCount();
			}
		}

		public override int VisibleRowCount
		{
			get
			{
				// Until OnScroll sets a count, the value comes from settings.RealVisibleCells on
				// the cell axis, or from the calendar's clamped list column count on the group
				// axis.
				if (visibleRowCount != -1)
					return visibleRowCount;
				WinForms.ListViewSettings settings = Calendar.ListViewSettings;
				if (settings.IsVertical)
					return settings.RealVisibleCells;
				else
					return Calendar.GetClampedListColumnCount();
			}
		}

		public override int VisibleColumnCount
		{
			get
			{
				if (visibleColumnCount != -1)
					return visibleColumnCount;
				WinForms.ListViewSettings settings = Calendar.ListViewSettings;
				if (settings.IsHorizontal)
					return settings.RealVisibleCells;
				else
					return Calendar.GetClampedListColumnCount();
			}
		}

		public override WinForms.Orientation Orientation
		{
			get { return Calendar.ListViewSettings.Orientation; }
		}
    }
}
