/*
 * Writes the HTML for a timetable view's header and content area through an HtmlTextWriter.
 * RenderContent builds the outer div structure, placing the header row from RenderTimelineHeader
 * above the body from RenderTimelineTable, and wraps the body in two extra divs with a trial
 * notice when the calendar is not licensed. RenderTimelineHeader lays out a one-row table whose
 * middle cell is filled by RenderDayHeaders, which stacks the date row from RenderDateHeaders and
 * group rows from RenderGroupHeaders in an order set by ReverseGrouping. The methods read shared
 * fields (settings, dayCount, dateCount, columnCount, columns), and each method closes every tag
 * it opens, so callers see balanced markup.
 */
namespace Converters {
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using IxvoTran.Scheduling;
    using IxvoTran.Scheduling.WebForms;

    internal partial class TimetableRenderer : TimetableRendererBase {
        /// <summary>
        /// Nests a header div and a body div inside one outer div; each RenderEndTag closes the
        /// most recently opened tag, so the two extra RenderEndTag calls under the second licensing
        /// check must stay paired with the two wrapper divs opened under the first one.
        /// </summary>
        void RenderContent(HtmlTextWriter writer) {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33487));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33442));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderTimelineHeader(writer);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33149));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // Unlicensed output wraps the content div in two divs: the outer one gets height and
            // overflow styles, the inner one height and position styles.
            if (!Calendar.IsLicensed) {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, StringTable.GetString(22880));
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                writer.AddStyleAttribute(HtmlTextWriterStyle.Position, StringTable.GetString(31146));
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43052));
            // Called after the class is queued and before RenderBeginTag, so any attributes it
            // adds land on the content div rather than on a later tag.
            settings.Style.RenderBrush(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderTimelineTable(writer);
            writer.RenderEndTag();
            if (!Calendar.IsLicensed) {
                // The trial notice is written after the content div closes but before the wrappers
                // close, so it sits inside both wrapper divs.
                Calendar.RenderTrialNotice(writer);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes one table row of up to three cells: an optional leading cell for the timeline
        /// column, a cell holding the day headers, and a trailing filler cell.
        /// </summary>
        void RenderTimelineHeader(HtmlTextWriter writer) {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(41716));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            // The leading cell appears when the timeline size is positive or unset; a size that is
            // set but not positive drops the cell, so the row then starts with the day-header
            // cell.
            if (settings.TimelineSize.Value > 0.0 || settings.TimelineSize.IsEmpty) {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(41743));
                settings.TimelineStyle.AddAttributesToRender(writer, BorderSide.None, true, true, true, true, true);
                // An unset size leaves the cell without a width style.
                if (settings.TimelineSize.Value > 0.0) {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, settings.TimelineSize.ToString());
                }
                settings.TimelineStyle.RenderBorderSide(writer, BorderSide.Left | BorderSide.Top | BorderSide.Right);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // With the expand button enabled, the cell holds a sized div and, when day headers
                // are shown, an anchor whose class depends on HeaderExpanded; otherwise only the
                // fixed StringTable text is written.
                if (settings.ShowExpandButton == State.Enabled) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(41764));
                    if (settings.MainHeaderSize.Value > 0.0) {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.MainHeaderSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    if (settings.TimelineSize.Value > 0.0) {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, settings.TimelineSize.ToString());
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                    writer.Write(StringTable.GetString(31540));
                    writer.RenderEndTag();
                    if (settings.ShowDayHeader == State.Enabled) {
                        if (settings.HeaderExpanded) {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42817));
                        }
                        else {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42840));
                        }
                        writer.RenderBeginTag(HtmlTextWriterTag.A);
                        writer.Write(StringTable.GetString(31540));
                        writer.RenderEndTag();
                    }
                }
                else {
                    writer.Write(StringTable.GetString(31540));
                }
                writer.RenderEndTag();
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            RenderDayHeaders(writer);
            writer.RenderEndTag();
            // The trailing cell takes the main header brush only when day headers are shown, but
            // always gets the top border of the main header style.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(41381));
            if (settings.ShowDayHeader == State.Enabled) {
                settings.MainHeaderStyle.Brush.AddAttributesToRender(writer);
            }

            settings.MainHeaderStyle.Borders.AddStyleAttributes(writer, BorderSide.Top);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write(StringTable.GetString(31540));
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Builds the day-header block: a table of date and group rows plus optional header-item
        /// and spacer rows, followed by navigation buttons that sit after the inner div but still
        /// inside the outer one.
        /// </summary>
        void RenderDayHeaders(HtmlTextWriter writer) {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33314));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43081));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(37573));
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            // Group rows are written only when dayCount is positive and then exactly once, above
            // the date row when ReverseGrouping is enabled and below it otherwise; with dayCount
            // of zero only the date row appears.
            if (dayCount>0) {
                if (settings.ReverseGrouping == State.Enabled) {
                    RenderGroupHeaders(writer);
                }
            }
            RenderDateHeaders(writer);
            if (dayCount>0) {
                if (settings.ReverseGrouping != State.Enabled) {
                    RenderGroupHeaders(writer);
                }
            }

            if (settings.ShowDayHeader==State.Enabled) {
                // The header-item row is skipped in design mode, while the spacer row below is
                // still written.
                if (!Calendar.IsDesignMode) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42958));
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    // columns must hold at least columnCount entries, since it is indexed from 0
                    // to columnCount - 1.
                    for (int column = 0; column < columnCount; column++) {
                        settings.HeaderCellStyle.RenderBrush(writer);
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33470));
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        // A null or empty HeaderItems list gives a cell holding only the fixed
                        // StringTable text instead of items.
                        if (columns[column].HeaderItems != null) {
                            if (columns[column].HeaderItems.Count > 0) {
                                // Only items flagged ItemVisibleInCell are rendered, in list
                                // order.
                                List<HeaderItem> controlItems = columns[column].HeaderItems.Where(item => item.ItemVisibleInCell).ToList();
                                for (int index = 0; index < controlItems.Count; index++) {
                                    if (controlItems.Count > index) {
                                        controlItems[index].Render(writer, Calendar);
                                    }
                                }
                            }
                            else {
                                writer.Write(StringTable.GetString(31540));
                                List<HeaderItem> otherItems = columns[column].HeaderItems.Where(item => !item.ItemVisibleInCell).ToList();
                                for (int pass = 0; pass < columnCount; pass++) {
                                    for (int index = 0; index < otherItems.Count; index++) {
                                        otherItems[index].IsVisible = false;
                                        otherItems[index].Item.Visible = false;
                                    }
                                }
                            }
                        }
                        else {
                            writer.Write(StringTable.GetString(31540));
                        }
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                // The spacer row gets a height from DayHeaderMinSize only when that value is
                // positive, and one cell per column, each styled with the header cell brush.
                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43007));
                if (settings.DayHeaderMinSize.Value > 0.0) {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.DayHeaderMinSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                for (int column = 0; column < columnCount; column++) {
                    settings.HeaderCellStyle.RenderBrush(writer);
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.Write(StringTable.GetString(31540));
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            // Navigation buttons are added only when enabled, after the table and its inner div
            // are closed.
            if (settings.ShowNavigationButtons == State.Enabled) {
                RenderNavigationButtons(writer);
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// With dayCount positive and ReverseGrouping enabled, each date repeats under every day,
        /// giving dayCount times dateCount cells: dayCount 3 and dateCount 2 yield six cells
        /// ordered date0, date1, date0, date1, date0, date1. Otherwise there is one cell per date
        /// spanning dayCount columns, e.g. two cells each with colspan 3.
        /// </summary>
        void RenderDateHeaders(HtmlTextWriter writer) {
            string text = "";
            if (dayCount>0) {
                if (settings.ReverseGrouping == State.Enabled) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42859));
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    // The outer loop walks days and the inner loop dates, so the full date
                    // sequence repeats once per day.
                    for (int day = 0; day<dayCount; day++) {
                        for (int date = 0; date<dateCount; date++) {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
                            settings.GroupHeaderStyle.RenderBorders(writer);
                            // The visible text uses HeaderDateFormat with the calendar culture.
                            // The tooltip uses the long date pattern of DateFormat.
                            text = settings.Dates[date].Value.ToString(settings.HeaderDateFormat, Calendar.GetCulture());
                            if (Calendar.ShowToolTips) {
                                writer.AddAttribute(HtmlTextWriterAttribute.Title, settings.Dates[date].Value.ToString(DateFormat.LongDatePattern, DateFormat));
                            }
                            // In this layout the height comes from GroupHeaderSize and the borders
                            // from the group header style, not the main header style.
                            if (settings.GroupHeaderSize.Value > 0.0) {
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.GroupHeaderSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Th);
                            writer.Write(text);
                            writer.RenderEndTag();
                        }
                    }
                    writer.RenderEndTag();
                    // Returning here keeps the non-reversed date row below from also being
                    // written.
                    return;
                }
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42897));
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            // settings.Dates must hold at least dateCount entries, since it is indexed from 0 to
            // dateCount - 1.
            for (int date = 0; date<dateCount; date++) {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
                settings.MainHeaderStyle.RenderBorders(writer);
                text = settings.Dates[date].Value.ToString(settings.HeaderDateFormat, Calendar.GetCulture());
                if (Calendar.ShowToolTips) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Title, settings.Dates[date].Value.ToString(DateFormat.LongDatePattern, DateFormat));
                }
                // With dayCount of zero no colspan is added, so each date occupies a single
                // column.
                if (dayCount>0) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Colspan, dayCount.ToString());
                }
                if (settings.MainHeaderSize.Value > 0.0) {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, settings.MainHeaderSize.ToString());
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.Write(text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
