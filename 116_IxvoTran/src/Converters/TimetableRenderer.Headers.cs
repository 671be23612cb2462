/*
 * Renders the header area of a timetable as nested HTML tables through an HtmlTextWriter.
 * RenderHeaders chooses between two layouts. When there are groups (dayCount above zero) and
 * reverse grouping is enabled, group names become the rows and the date list sits beside them.
 * Otherwise each date becomes a row, and the first row alone carries side cells spanning all rows:
 * the group list, the per-column header items and an empty filler column. Attributes queued with
 * AddAttribute or AddStyleAttribute attach to the next RenderBeginTag, and tags are closed in
 * reverse order, so the order of calls decides which element each class or style lands on. Display
 * text comes from the calendar and the settings, while fixed class names and style values come
 * from StringTable.
 */
namespace Converters
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    internal partial class TimetableRenderer : TimetableRendererBase
    {
        /// <summary>
        /// Writes the header markup from dateCount, dayCount, columnCount and the columns list. The
        /// output depends on three switches: ReverseGrouping, ShowDayHeader and the calendar's
        /// IsDesignMode. In design mode only the group rows or the date rows are written, and the
        /// side tables are left out.
        /// </summary>
        private void RenderHeaders(HtmlTextWriter writer)
        {
            // These are shared by both layouts, and each is reassigned before it is read.
            string headerText = "";
            int i;
            DateTime date;
            // With no groups (dayCount zero), reverse grouping cannot apply, so control falls
            // through to the date-row layout further down.
            if (this.dayCount > 0)
            {
                // Reverse layout: one spanning cell holds a table with one row per group, and the
                // first group row also carries the date, header-item and filler side cells.
                if (this.settings.ReverseGrouping == IxvoTran.Scheduling.State.Enabled)
                {
                    // The class and rowspan attach to the enclosing td. The padding, spacing,
                    // width, class and height queued after it attach to the inner table, because
                    // each RenderBeginTag consumes whatever was queued before it.
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42859));
                    writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dateCount.ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                    // Width is set only for a positive GroupHeaderSize. Formatting with the
                    // invariant culture keeps the number text independent of the server's current
                    // culture.
                    if (this.settings.GroupHeaderSize.Value > 0)
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.settings.GroupHeaderSize.ToString(CultureInfo.InvariantCulture));
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42876));
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                    writer.RenderBeginTag(HtmlTextWriterTag.Table);
                    string groupText = "";
                    for (i = 0; i < this.dayCount; i++)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42859));
                        writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
                        this.settings.GroupHeaderStyle.AddAttributesToRender(writer, IxvoTran.Scheduling.BorderSide.None, true, true, true, true, true);
                        // Text for group i comes from the calendar through GroupResourceAt. A null
                        // or empty result is replaced by a fixed StringTable entry, so the header
                        // cell still gets content.
                        groupText = this.Calendar.GetHeaderText(this.GroupResourceAt(i));
                        writer.RenderBeginTag(HtmlTextWriterTag.Th);
                        if (!string.IsNullOrEmpty(groupText))
                        {
                            writer.Write(groupText);
                        }
                        else
                        {
                            writer.Write(StringTable.GetString(31540));
                        }

                        writer.RenderEndTag();
                        // The side cells are written only on the first group row. Each gets a
                        // rowspan of dayCount so that one copy covers every group row.
                        if (i == 0)
                        {
                            if (this.settings.ShowDayHeader == IxvoTran.Scheduling.State.Enabled)
                            {
                                if (!this.Calendar.IsDesignMode)
                                {
                                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42897));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dayCount.ToString());
                                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, StringTable.GetString(23073));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42916));
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                    writer.RenderBeginTag(HtmlTextWriterTag.Table);
                                    // Lists every date once per group. For example, with 2 groups
                                    // and 3 dates the rows read date0, date1, date2, date0, date1,
                                    // date2, because the outer loop runs over groups and the inner
                                    // one over dates.
                                    for (int z = 0; z < this.dayCount; z++)
                                    {
                                        for (int x = 0; x < this.dateCount; x++)
                                        {
                                            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                                            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
                                            this.settings.MainHeaderStyle.AddAttributesToRender(writer, IxvoTran.Scheduling.BorderSide.None, true, true, true, true, true);
                                            date = this.settings.Dates[x].Value;
                                            // The visible text formats the date with
                                            // HeaderDateFormat in the culture the calendar
                                            // returns.
                                            headerText = date.ToString(this.settings.HeaderDateFormat, this.Calendar.GetCulture());
                                            // The tooltip uses the long date pattern of
                                            // DateFormat, while the visible text uses
                                            // HeaderDateFormat with the calendar's format
                                            // provider. The two can differ in both pattern and
                                            // culture.
                                            if (this.Calendar.ShowToolTips)
                                            {
                                                date = this.settings.Dates[x].Value;
                                                writer.AddAttribute(HtmlTextWriterAttribute.Title, date.ToString(this.DateFormat.LongDatePattern, this.DateFormat));
                                            }

                                            // With groups present, each date header spans one
                                            // column per group, for example colspan 3 for 3
                                            // groups.
                                            if (this.dayCount > 0)
                                            {
                                                writer.AddAttribute(HtmlTextWriterAttribute.Colspan, this.dayCount.ToString());
                                            }

                                            // A positive MainHeaderSize adds a style under a
                                            // property name taken from StringTable. Zero or a
                                            // negative value adds nothing, so the default sizing
                                            // applies.
                                            if (this.settings.MainHeaderSize.Value > 0)
                                                writer.AddStyleAttribute(StringTable.GetString(42939), this.settings.MainHeaderSize.ToString(CultureInfo.InvariantCulture));
                                            writer.RenderBeginTag(HtmlTextWriterTag.Th);
                                            writer.Write(headerText);
                                            writer.RenderEndTag();
                                            writer.RenderEndTag();
                                        }
                                    }

                                    // These two end tags close the date table and its td. The next
                                    // side cell lists the header items of each column, one row per
                                    // column.
                                    writer.RenderEndTag();
                                    writer.RenderEndTag();
                                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42958));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dayCount.ToString());
                                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, StringTable.GetString(23073));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42975));
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                    writer.RenderBeginTag(HtmlTextWriterTag.Table);
                                    for (int column = 0; column < this.columnCount; column++)
                                    {
                                        writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                                        this.settings.HeaderCellStyle.RenderBorders(writer);
                                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33470));
                                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                        // A column with at least one header item renders only the
                                        // items whose ItemVisibleInCell is true. ToList builds a
                                        // separate list per column, so the filtering does not
                                        // change HeaderItems itself.
                                        if (this.columns[column].HeaderItems != null && this.columns[column].HeaderItems.Count > 0)
                                        {
                                            List<HeaderItem> shownItems = this.columns[column].HeaderItems.Where(
                                                item => item.ItemVisibleInCell).ToList();
                                            for (int index = 0; index < shownItems.Count; index++)
                                            {
                                                if (shownItems.Count > index)
                                                {
                                                    // Height and the extra style are queued just before
                                                    // Render. HtmlTextWriter attaches queued styles to
                                                    // the next tag that is opened, so they reach the
                                                    // item only if its Render opens a tag first.
                                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                                    writer.AddStyleAttribute(StringTable.GetString(42996), StringTable.GetString(5613));
                                                    shownItems[index].Render(writer, this.Calendar);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A column with null or empty HeaderItems gets the
                                            // fallback StringTable text as its cell body. The loop
                                            // below then clears IsVisible and Item.Visible on
                                            // whatever the filter returns, repeating the pass once
                                            // per column.
                                            writer.Write(StringTable.GetString(31540));
                                            if (this.columns[column].HeaderItems != null)
                                            {
                                                List<HeaderItem> hiddenItems = this.columns[column].HeaderItems.Where(
                                                    item => item.ItemVisibleInCell).ToList();
                                                for (int pass = 0; pass < this.columnCount; pass++)
                                                {
                                                    for (int index = 0; index < hiddenItems.Count; index++)
                                                    {
                                                        hiddenItems[index].IsVisible = false;
                                                        hiddenItems[index].Item.Visible = false;
                                                    }
                                                }
                                            }
                                        }

                                        writer.RenderEndTag();
                                        writer.RenderEndTag();
                                    }

                                    writer.RenderEndTag();
                                    writer.RenderEndTag();
                                    // Third side cell: a filler table with one empty row per
                                    // column, placed after the header items and spanning the group
                                    // rows.
                                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43007));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dayCount.ToString());
                                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                    // The width uses DayHeaderMinSize when it is positive, and a
                                    // fixed StringTable value otherwise.
                                    if (this.settings.DayHeaderMinSize.Value > 0)
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.settings.DayHeaderMinSize.ToString(CultureInfo.InvariantCulture));
                                    else
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, StringTable.GetString(43024));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                                    writer.RenderBeginTag(HtmlTextWriterTag.Table);
                                    for (int cc = 0; cc < this.columnCount; cc++)
                                    {
                                        writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43033));
                                        this.settings.HeaderCellStyle.RenderBorders(writer);
                                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                        writer.Write(StringTable.GetString(31540));
                                        writer.RenderEndTag();
                                        writer.RenderEndTag();
                                    }

                                    writer.RenderEndTag();
                                    writer.RenderEndTag();
                                }
                            }
                        }

                        // Ends the row opened for group i. The side cells written above sit inside
                        // the first such row.
                        writer.RenderEndTag();
                    }

                    // Closes the group table and its spanning td, then returns so the date-row
                    // layout below is not written as well.
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    return;
                }
            }

            // Standard layout: one row per date. The group list, the header items and the filler
            // are written as row-spanning cells on the first row only.
            for (int dateIndex = 0; dateIndex < this.dateCount; dateIndex++)
            {
                // Row height is 100 divided by the number of columns with integer division,
                // followed by a StringTable suffix. For example, 3 columns give 33 and 4 give 25,
                // and any remainder is dropped.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, (100 / this.columns.Count) + StringTable.GetString(12294));
                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42897));
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
                this.settings.MainHeaderStyle.AddAttributesToRender(writer, IxvoTran.Scheduling.BorderSide.None, true, true, true, true, true);
                date = this.settings.Dates[dateIndex].Value;
                headerText = date.ToString(this.settings.HeaderDateFormat, this.Calendar.GetCulture());
                if (this.Calendar.ShowToolTips)
                {
                    date = this.settings.Dates[dateIndex].Value;
                    writer.AddAttribute(HtmlTextWriterAttribute.Title, date.ToString(this.DateFormat.LongDatePattern, this.DateFormat));
                }

                // When there are groups, the date header spans one column per group.
                if (this.dayCount > 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Colspan, this.dayCount.ToString());
                }

                if (this.settings.MainHeaderSize.Value > 0)
                    writer.AddStyleAttribute(StringTable.GetString(42939), this.settings.MainHeaderSize.ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.Write(headerText);
                writer.RenderEndTag();
                // Outside design mode, the side cells are written once, on the first date row,
                // each with rowspan dateCount so that it covers every date row.
                if (!this.Calendar.IsDesignMode)
                {
                    if (dateIndex == 0)
                    {
                        if (this.settings.ShowDayHeader == IxvoTran.Scheduling.State.Enabled)
                        {
                            if (!this.Calendar.IsDesignMode)
                            {
                                if (this.dayCount > 0)
                                {
                                    // The group table appears only when there are groups. When
                                    // dayCount is zero, the header-item and filler cells are still
                                    // written.
                                    if (this.settings.ReverseGrouping != IxvoTran.Scheduling.State.Enabled)
                                    {
                                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42859));
                                        writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dateCount.ToString());
                                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                        writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                                        writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                                        if (this.settings.GroupHeaderSize.Value > 0)
                                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.settings.GroupHeaderSize.ToString());
                                        writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42876));
                                        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                        writer.RenderBeginTag(HtmlTextWriterTag.Table);
                                        string groupText = "";
                                        // Lists every group once per date. For example, with 3
                                        // dates and 2 groups the rows read group0, group1, group0,
                                        // group1, group0, group1, since GroupResourceAt takes the
                                        // inner index x.
                                        for (int z = 0; z < this.dateCount; z++)
                                        {
                                            for (int x = 0; x < this.dayCount; x++)
                                            {
                                                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                                                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(26255));
                                                this.settings.GroupHeaderStyle.AddAttributesToRender(writer, IxvoTran.Scheduling.BorderSide.None, true, true, true, true, true);
                                                groupText = this.Calendar.GetHeaderText(this.GroupResourceAt(x));
                                                // Here each group cell also carries its group text
                                                // as a tooltip when tooltips are on.
                                                if (this.Calendar.ShowToolTips)
                                                {
                                                    writer.AddAttribute(HtmlTextWriterAttribute.Title, groupText);
                                                }

                                                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                                                if (!string.IsNullOrEmpty(groupText))
                                                {
                                                    writer.Write(groupText);
                                                }
                                                else
                                                {
                                                    writer.Write(StringTable.GetString(31540));
                                                }

                                                writer.RenderEndTag();
                                                writer.RenderEndTag();
                                            }
                                        }

                                        writer.RenderEndTag();
                                        writer.RenderEndTag();
                                    }
                                }

                                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42958));
                                writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dateCount.ToString());
                                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, StringTable.GetString(23073));
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(42975));
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                                // This is the same per-column header-item table as in the reverse
                                // layout: filtered items are rendered, and columns without items
                                // get the fallback text.
                                for (int column = 0; column < this.columnCount; column++)
                                {
                                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                                    this.settings.HeaderCellStyle.RenderBorders(writer);
                                    writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(33470));
                                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                    if (this.columns[column].HeaderItems != null && this.columns[column].HeaderItems.Count > 0)
                                    {
                                        List<HeaderItem> shownItems = this.columns[column].HeaderItems.Where(
                                            item => item.ItemVisibleInCell).ToList();
                                        for (int index = 0; index < shownItems.Count; index++)
                                        {
                                            if (shownItems.Count > index)
                                            {
                                                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                                                writer.AddStyleAttribute(StringTable.GetString(42996), StringTable.GetString(5613));
                                                shownItems[index].Render(writer, this.Calendar);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        writer.Write(StringTable.GetString(31540));
                                        if (this.columns[column].HeaderItems != null)
                                        {
                                            List<HeaderItem> hiddenItems = this.columns[column].HeaderItems.Where(
                                                item => item.ItemVisibleInCell).ToList();
                                            for (int pass = 0; pass < this.columnCount; pass++)
                                            {
                                                for (int index = 0; index < hiddenItems.Count; index++)
                                                {
                                                    hiddenItems[index].IsVisible = false;
                                                    hiddenItems[index].Item.Visible = false;
                                                }
                                            }
                                        }
                                    }

                                    writer.RenderEndTag();
                                    writer.RenderEndTag();
                                }

                                writer.RenderEndTag();
                            }

                            // This end tag closes the header-item td. The filler cell that follows
                            // also uses rowspan dateCount so that it spans the date rows.
                            writer.RenderEndTag();
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43007));
                            writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, this.dateCount.ToString());
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            // The width comes from DayHeaderMinSize when it is positive, and from
                            // a fixed StringTable value otherwise.
                            if (this.settings.DayHeaderMinSize.Value > 0)
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.settings.DayHeaderMinSize.ToString());
                            else
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, StringTable.GetString(43024));
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, StringTable.GetString(31137));
                            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, StringTable.GetString(12302));
                            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, StringTable.GetString(12302));
                            writer.RenderBeginTag(HtmlTextWriterTag.Table);
                            for (int cc = 0; cc < this.columnCount; cc++)
                            {
                                // Each filler row repeats the integer height used for the date
                                // rows, for example 25 with 4 columns.
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, (100 / this.columns.Count) + StringTable.GetString(12294));
                                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                                this.settings.HeaderCellStyle.RenderBorders(writer);
                                writer.AddAttribute(HtmlTextWriterAttribute.Class, StringTable.GetString(43033));
                                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                                writer.Write(StringTable.GetString(31540));
                                writer.RenderEndTag();
                                writer.RenderEndTag();
                            }

                            writer.RenderEndTag();
                            writer.RenderEndTag();
                        }
                    }
                }

                // Ends the date row. Only the first date row carries the side cells.
                writer.RenderEndTag();
            }
        }
    }
}
