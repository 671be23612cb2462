/*
 * Renders the HTML body of a horizontal timetable: one table row per column date, each holding a
 * strip of time cells, plus a timeline header for those cells. RenderDayGrid walks every column
 * and every cell, shades cells that fall inside the configured work hours, and puts each column's
 * items into the cell the cursor matches. RenderTimeline writes a two-row header (hours spanning
 * their ticks, then one tick per cell) when hours are grouped and cells align to hours, and a
 * single row of cell labels otherwise. Both count cells from StartTime in CellTime steps and read
 * all layout from the shared settings object.
 */
using Converters;
using IxvoTran.Licensing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Converters
{
	internal partial class TimetableRenderer : TimetableRendererBase
	{
		/// <summary>
		/// Writes one tr &gt; td &gt; div per column; the three RenderEndTag calls at the end of
		/// each pass close them in reverse order. Attributes added to the writer attach to the next
		/// RenderBeginTag, so every AddAttribute/AddStyleAttribute must come right before the tag
		/// it belongs to.
		/// </summary>
		private void RenderDayGrid(HtmlTextWriter writer)
		{
			var day = DateTime.Today;
			var shadeWorkTime =false;
			var workTimeStartHour = this.settings.WorkTimeStartHour;
			var workTimeEndHour = this.settings.WorkTimeEndHour;
			var startTime = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.StartTime);
			var endTime = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.RealEndTime);
			var cellStart = new TimeSpan(startTime.Ticks);
			var ticks = this.settings.CellTime.Ticks;
			var defaultCellSize = Unit.Pixel(25);
			for (var i = 0; i < this.columnCount; i++)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				day = this.columns[i].Date;
				// Shading needs ShowWorkTime, and on weekend days it also needs
				// EnableWorkOnWeekends.
				shadeWorkTime = ((this.settings.ShowWorkTime == State.Enabled) && (!Calendar.IsWeekend(day) || (this.settings.EnableWorkOnWeekends == State.Enabled)));
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33164));
				if (Calendar.IsDesignMode)
				{
					// In design mode each row gets an equal share of contentHeight; for example,
					// 600 across 4 columns gives 150 per row.
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, (this.contentHeight / ((double)this.columnCount)) + StringTable.GetString(31309));
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				if (!Calendar.IsDesignMode)
				{
					// The strip's width is the cell count times the cell size; for example, 48
					// cells of 25 give 1200.
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, (this.cellCount * this.settings.CellSize.Value) + StringTable.GetString(31309));
				}
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33164));
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				var cursor = new TimetableRenderer.CellCursor();
				cursor.TargetCellIndex = 0;
				while (cursor.TargetCellIndex < this.cellCount)
				{
					// The cell's start time is StartTime plus index × CellTime; for example, a
					// start of 480 minutes (8:00), 30-minute cells and index 3 give 9:30.
					cellStart = startTime.Add(new TimeSpan(ticks * ((long)cursor.TargetCellIndex)));
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42686));
					// Z-index falls from cellCount for the first cell down to 1 for the last, so
					// an earlier cell's content stacks above the cells after it.
					writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, (this.cellCount - cursor.TargetCellIndex).ToString());
					// Width and padding are only written when they differ from 25 pixels and 5, so
					// default cells carry no inline size.
					if (this.settings.CellSize != defaultCellSize)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.settings.CellSize.ToString());
					}
					if (this.settings.ItemOffset.Value != 5)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingBottom, this.settings.ItemOffset.ToString(CultureInfo.InvariantCulture));
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					// Covers two work-time shapes. If start < end, the cell is shaded when start ≤
					// cellStart < end. If start > end, the range wraps midnight and the cell is
					// shaded when cellStart ≥ start or < end; for example, with 22:00–6:00, cells
					// at 23:00 and 5:30 are shaded and 12:00 is not. Equal start and end shade
					// nothing.
					if (((shadeWorkTime && (workTimeStartHour.Ticks < workTimeEndHour.Ticks)) && ((cellStart.Ticks >= workTimeStartHour.Ticks) && (cellStart.Ticks < workTimeEndHour.Ticks))) || ((shadeWorkTime && (workTimeStartHour.Ticks > workTimeEndHour.Ticks)) && ((cellStart.Ticks >= workTimeStartHour.Ticks) || (cellStart.Ticks < workTimeEndHour.Ticks))))
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42709));
						this.settings.WorkTimeCellStyle.RenderBrush(writer);
						this.settings.WorkTimeCellStyle.RenderBorderSide(writer, BorderSide.All);
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42726));
						this.settings.CellStyle.RenderBrush(writer);
						this.settings.CellStyle.RenderBorderSide(writer, BorderSide.All);
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
					writer.RenderEndTag();
					if (this.columns[i].Items != null)
					{
						// ToList runs the filter at once, while the cursor still holds the current
						// TargetCellIndex, so only items the cursor's MatchesCellIndex accepts for
						// this cell are drawn here.
						var list = Enumerable.ToList<HeaderItem>(Enumerable.Where(this.columns[i].Items, new Func<HeaderItem, bool>(cursor.MatchesCellIndex)));
						// The item wrapper div is written only when at least one item matched, so
						// empty cells contain just the background div.
						if (list.Count != 0)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33470));
							writer.RenderBeginTag(HtmlTextWriterTag.Div);
							foreach (var item in list)
							{
								item.Render(writer, this.Calendar, this.allowEdit);
							}
							writer.RenderEndTag();
						}
					}
					writer.RenderEndTag();
					cursor.TargetCellIndex++;
				}
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
		}

		/// <summary>
		/// The grouped two-row layout runs only when GroupHours is enabled and cellsAlignToHour is
		/// true. It returns early, so the single-row table further down is written only when either
		/// of those is false.
		/// </summary>
		private void RenderTimeline(HtmlTextWriter writer)
		{
			var endTime = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.RealEndTime);
			if (this.settings.GroupHours == State.Enabled)
			{
				if (this.cellsAlignToHour)
				{
					if (this.settings.TimelineSize.Value > 0.0)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.settings.TimelineSize.ToString());
					}
					writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
					writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
					writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42735));
					writer.RenderBeginTag(HtmlTextWriterTag.Table);
					var tickTime = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.StartTime);
					// Integer truncation sets the hour span: 15-minute cells give 4, 7-minute
					// cells give 8 (from 8.57), and cells longer than an hour give 0. With 0, no
					// colspan is written and each header cell advances by a single cell.
					var cellsPerHour = (int)(60.0 / this.settings.CellTime.TotalMinutes);
					var writeAmPmMark = false;
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					while (tickTime < endTime)
					{
						writeAmPmMark = false;
						// A time of day becomes a DateTime on the minimum date through its ticks,
						// so it can be formatted with date-time patterns and DateFormat.
						var d = new DateTime(tickTime.Ticks);
						if (cellsPerHour > 0)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Colspan, cellsPerHour.ToString());
						}
						writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(13144));
						if (!this.settings.TimelineTicksColor.IsEmpty)
						{
							writer.AddStyleAttribute(StringTable.GetString(3082), ColorTranslator.ToHtml(this.settings.TimelineTicksColor));
						}
						this.settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, false, true, true);
						if (this.Calendar.ShowToolTips)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Title, d.ToString(DateFormat.LongTimePattern, DateFormat));
						}
						this.settings.TimelineStyle.AddTextColorAttribute(writer);
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						if (this.settings.TwelveHourFormat == State.Enabled)
						{
							writer.Write(d.ToString(StringTable.GetString(42766), DateFormat).Trim());
						}
						else
						{
							writer.Write(d.ToString(StringTable.GetString(42771), DateFormat).Trim());
						}
						writer.RenderEndTag();
						if (cellsPerHour > 0)
						{
							var step = 0;
							// The pre-increment condition runs the body exactly cellsPerHour times, so the
							// time moves ahead by one full hour of cells.
							while ((step = step + 1) <= cellsPerHour)
							{
								tickTime = tickTime.Add(this.settings.CellTime);
							}
						}
						else
						{
							tickTime = tickTime.Add(this.settings.CellTime);
						}
					}
					writer.RenderEndTag();
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					tickTime = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.StartTime);
					while (tickTime < endTime)
					{
						writeAmPmMark = false;
						var d = new DateTime(tickTime.Ticks);
						this.settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, false, true, true);
						// A mark is shown in twelve-hour mode at the first tick that enters hour 0
						// or 12. For example, with 30-minute cells, 12:00 follows 11:30 and is
						// marked, but 12:30 follows 12:00 in the same hour and is not. A mark is
						// also shown at the very first tick when ShowAM is enabled.
						if (((this.settings.TwelveHourFormat == State.Enabled) && (((tickTime - this.settings.CellTime).Hours != tickTime.Hours) && ((tickTime.Hours == 0) || (tickTime.Hours == 12)))) || ((tickTime == IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.StartTime)) && (this.settings.ShowAM == State.Enabled)))
						{
							writeAmPmMark = true;
							writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42776));
							if (!this.settings.TimelineTicksColor.IsEmpty)
							{
								writer.AddStyleAttribute(StringTable.GetString(3082), ColorTranslator.ToHtml(this.settings.TimelineTicksColor));
							}
							if (!this.settings.ClockAbbreviationColor.IsEmpty)
							{
								writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(this.settings.ClockAbbreviationColor));
							}
						}
						else
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(13153));
							if (!this.settings.TimelineTicksColor.IsEmpty)
							{
								writer.AddStyleAttribute(StringTable.GetString(3082), ColorTranslator.ToHtml(this.settings.TimelineTicksColor));
							}
						}
						if (this.Calendar.ShowToolTips)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Title, d.ToString(DateFormat.LongTimePattern, DateFormat));
						}
						// Only the first tick of each hour gets an explicit width; the ticks the
						// inner loop writes have none.
						writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.settings.CellSize.ToString());
						writer.RenderBeginTag(HtmlTextWriterTag.Td);
						if (writeAmPmMark)
						{
							// The mark is formatted with the invariant culture, so it does not
							// depend on DateFormat.
							writer.Write(d.ToString(StringTable.GetString(42785), CultureInfo.InvariantCulture.DateTimeFormat).Trim());
						}
						else
						{
							writer.Write(this.FormatTimeLabel(d));
						}
						writer.RenderEndTag();
						tickTime = tickTime.Add(this.settings.CellTime);
						d = new DateTime(tickTime.Ticks);
						// The first cell of each hour was written above, so this fills the
						// remaining cellsPerHour - 1 ticks. The outer loop does not check endTime here, so a
						// range that ends mid-hour still renders a whole hour of ticks.
						for (var i = 1; i < cellsPerHour; i++)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(13153));
							if (!this.settings.TimelineTicksColor.IsEmpty)
							{
								writer.AddStyleAttribute(StringTable.GetString(3082), ColorTranslator.ToHtml(this.settings.TimelineTicksColor));
							}
							this.settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, false, true, true);
							if (this.Calendar.ShowToolTips)
							{
								writer.AddAttribute(HtmlTextWriterAttribute.Title, new DateTime().AddTicks(tickTime.Ticks).ToString(DateFormat.LongTimePattern, DateFormat));
							}
							writer.RenderBeginTag(HtmlTextWriterTag.Td);
							if (this.settings.ShowMinutesInHourHeaders == State.Enabled)
							{
								writer.Write(this.FormatTimeLabel(new DateTime(tickTime.Ticks)));
							}
							else
							{
								writer.Write(StringTable.GetString(31540));
							}
							writer.RenderEndTag();
							tickTime = tickTime.Add(this.settings.CellTime);
							d = new DateTime(tickTime.Ticks);
						}
					}
					writer.RenderEndTag();
					writer.RenderEndTag();
					return;
				}
			}
			// Fallback layout: a single row with one cell per CellTime, each labelled through
			// GeneralFormat instead of the hour/tick split.
			var time = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.StartTime);
			var date = new DateTime(time.Ticks);
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
			if (this.settings.TimelineSize.Value > 0.0)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.settings.TimelineSize.ToString());
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42735));
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			time = IxvoTran.Scheduling.TimeSpans.FromMinutes(this.settings.StartTime);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			// Cells are counted up to RealEndTime; a last cell that starts before the end is still
			// written whole even if it runs past it.
			while (time < endTime)
			{
				date = new DateTime(time.Ticks);
				writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42790));
				if (!this.settings.TimelineTicksColor.IsEmpty)
				{
					writer.AddStyleAttribute(StringTable.GetString(3082), ColorTranslator.ToHtml(this.settings.TimelineTicksColor));
				}
				this.settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, false, true, true);
				if (this.Calendar.ShowToolTips)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Title, date.ToString(DateFormat.LongTimePattern, DateFormat));
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.Write(date.ToString(this.settings.GeneralFormat, DateFormat).Trim());
				writer.RenderEndTag();
				time = time.Add(this.settings.CellTime);
				date = new DateTime(time.Ticks);
			}
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}
}
