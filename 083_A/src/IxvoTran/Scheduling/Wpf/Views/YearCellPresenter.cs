/*
 * Declares shared view types: an event delegate, a bit-flag set naming which parts of a view need
 * redrawing, and small enums for hit areas, sort and scroll direction, edges, drag modes, item
 * parts and view settings.
 */
using System;
using IxvoTran.Scheduling.Wpf;
using System.Windows.Controls;

namespace IxvoTran.Scheduling.Wpf.Views
{
    internal delegate void ViewEventHandler(
        object sender,
        ViewEventArgs e);

    /// <summary>
    /// Each member is a separate bit, so several can be combined with | and tested with &amp;;
    /// Layout takes bit 8 while Borders, Text and Scroll take bits 5 to 7.
    /// </summary>
    [Flags]
    internal enum InvalidationFlags
    {
        None = 0,
        Header = 1 << 0,
        Cells = 1 << 1,
        Items = 1 << 2,
        Selection = 1 << 3,
        Background = 1 << 4,
        Layout = 1 << 8,
        Borders = 1 << 5,
        Text = 1 << 6,
        Scroll = 1 << 7,
        Resources = 1 << 9,
        Dates = 1 << 10,
        Styles = 1 << 11,

        /// <summary>
        /// Sets bits 0 through 11, value 4095, which covers each flag listed above.
        /// </summary>
        All = Header | Cells | Items | Selection | Background | Layout | Borders | Text | Scroll | Resources | Dates | Styles
    }

    internal enum HitArea
    {
        None,
        Header,
        Cell
    }

    internal enum SortDirection
    {
        Ascending,
        Descending
    }

    internal enum Edge
    {
        Left,
        Top,
        Right,
        Bottom,
    }

    internal enum ScrollDirection
    {
        Forward,
        Backward
    }

    internal enum DragMode
    {
        Move,
        Resize
    }

    internal enum ItemPart
    {
        Body,
        Start,
        End,
    }

    /// <summary>
    /// Identifies which setting an ApplySetting call changes; the value passed with it is an
    /// untyped object.
    /// </summary>
    internal enum ViewSetting
    {
        Theme, HeaderStyle, CellStyle, ItemStyle, SelectionStyle, Font, Background,
        Foreground, BorderBrush, Padding, Margin, Visibility, Layout,
    }
}
