/*
 * Fills the statically reachable theme instance with a fixed set of timetable settings: a palette
 * of light blues and white with dark slate blue text, plus on/off switches, sizes, time spans and
 * date patterns. The method first swaps in a new TimetableSettings object, then writes its
 * top-level properties and four nested style objects (CellStyle, Style, TimelineStyle and
 * WorkTimeCellStyle) in one straight pass with no branching. The method writes through instance,
 * so instance must be non-null when it runs. Any reference to instance.timetableSettings taken
 * before the call still points at the previous object.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using IxvoTran.Drawing;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;


internal sealed partial class BlackTheme : Theme
{
    /// <summary>
    /// Static, so it reaches the theme only through instance, and it returns nothing. Its whole
    /// effect is writing to that object. Calling it again discards the settings object from the
    /// previous call and builds a new one holding the same values.
    /// </summary>
    private static void InitializeWindows2003TimetableSettings()
    {
        // Must come first, since every later line dereferences this new object. The nested style
        // objects are written to but never created in this method. So the constructor, given a
        // null argument, must already expose non-null CellStyle, Style, TimelineStyle and
        // WorkTimeCellStyle, or the first style assignment throws NullReferenceException.
        instance.timetableSettings = new TimetableSettings(null);
        instance.timetableSettings.AllowResizeColumns = State.Enabled;
        instance.timetableSettings.CellSize = 25;
        // CellStyle leaves both Font and HeaderFont null, as do TimelineStyle and
        // WorkTimeCellStyle. Of the four style blocks, only Style assigns real Font objects.
        instance.timetableSettings.CellStyle.Font = null;
        // Each style block writes the same property sequence in the same order. It sets text
        // color, shadow, alignment and four margins, then four borders, line and fill colors and
        // brush. It then sets the header version of each, and the image properties last. Keeping
        // that order lets the blocks be compared side by side when one color changes.
        instance.timetableSettings.CellStyle.TextColor = Color.DarkSlateBlue;
        instance.timetableSettings.CellStyle.TextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.CellStyle.TextShadowColor = Color.Black;
        instance.timetableSettings.CellStyle.TextShadowOffset = 2;
        instance.timetableSettings.CellStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.timetableSettings.CellStyle.TextLeftMargin = 0;
        instance.timetableSettings.CellStyle.TextTopMargin = 0;
        instance.timetableSettings.CellStyle.TextRightMargin = 0;
        instance.timetableSettings.CellStyle.TextBottomMargin = 0;
        // Body borders here are 1 wide on every side and share LightSteelBlue with LineColor. The
        // header borders below keep the same color but get width 0.
        instance.timetableSettings.CellStyle.BorderTopColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.BorderTopWidth = 1;
        instance.timetableSettings.CellStyle.BorderLeftColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.BorderLeftWidth = 1;
        instance.timetableSettings.CellStyle.BorderBottomColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.BorderBottomWidth = 1;
        instance.timetableSettings.CellStyle.BorderRightColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.BorderRightWidth = 1;
        instance.timetableSettings.CellStyle.LineColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.FillColor = Color.White;
        // The three-argument Color.FromArgb gives an opaque color (alpha 255) from red 210, green
        // 210, blue 240. SolidBrush is fully qualified because System.Drawing, also imported, has
        // its own SolidBrush. The bare name would be ambiguous and would not compile.
        instance.timetableSettings.CellStyle.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(210, 210, 240));
        instance.timetableSettings.CellStyle.HeaderFont = null;
        instance.timetableSettings.CellStyle.HeaderTextColor = Color.DarkSlateBlue;
        instance.timetableSettings.CellStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.CellStyle.HeaderTextShadowColor = Color.Black;
        instance.timetableSettings.CellStyle.HeaderTextShadowOffset = 2;
        instance.timetableSettings.CellStyle.HeaderTextLeftMargin = 0;
        instance.timetableSettings.CellStyle.HeaderTextTopMargin = 0;
        instance.timetableSettings.CellStyle.HeaderTextRightMargin = 0;
        instance.timetableSettings.CellStyle.HeaderTextBottomMargin = 0;
        instance.timetableSettings.CellStyle.HeaderBorderTopColor = Color.LightSteelBlue;
        // All four header border widths in every style block are 0, while the colors are still
        // assigned.
        instance.timetableSettings.CellStyle.HeaderBorderTopWidth = 0;
        instance.timetableSettings.CellStyle.HeaderBorderLeftColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.HeaderBorderLeftWidth = 0;
        instance.timetableSettings.CellStyle.HeaderBorderBottomColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.HeaderBorderBottomWidth = 0;
        instance.timetableSettings.CellStyle.HeaderBorderRightColor = Color.LightSteelBlue;
        instance.timetableSettings.CellStyle.HeaderBorderRightWidth = 0;
        instance.timetableSettings.CellStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        // CellStyle and WorkTimeCellStyle leave HeaderBrush null. Style and TimelineStyle give it
        // a two-color gradient.
        instance.timetableSettings.CellStyle.HeaderBrush = null;
        instance.timetableSettings.CellStyle.Image = null;
        // ImageIndex -2, a null Image, Center alignment and ImageTransparency 255 are repeated in
        // all four style blocks. Change them together if the blocks are to stay alike.
        instance.timetableSettings.CellStyle.ImageIndex = -2;
        instance.timetableSettings.CellStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.timetableSettings.CellStyle.ImageTransparency = 255;
        // This 30-minute span is built on its own, and SnapInterval gets a separate 30-minute span
        // further down. Editing one value leaves the other at 30 minutes.
        instance.timetableSettings.CellTime = TimeSpanFactory.FromMinutes(30L);
        instance.timetableSettings.ColumnBandSize = 5;
        // DayHeaderBrush and InfoHeaderBrush both use the opaque color (160, 170, 220). That is
        // also the second color passed to both header gradients, so a palette change must touch
        // all four places.
        instance.timetableSettings.DayHeaderBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(160, 170, 220));
        instance.timetableSettings.DayHeaderMinSize = 20;
        // Behavior flags use the State enum rather than bool. Auto day change, weekend work and
        // snapping start Disabled, while collisions, day items and resizable columns start
        // Enabled.
        instance.timetableSettings.EnableAutoDayChange = State.Disabled;
        instance.timetableSettings.EnableCollisions = State.Enabled;
        instance.timetableSettings.EnableWorkOnWeekends = State.Disabled;
        instance.timetableSettings.EnableDayItems = State.Enabled;
        instance.timetableSettings.EnableSnapping = State.Disabled;
        instance.timetableSettings.EndTime = 1440;
        instance.timetableSettings.ExpandActiveItemOn = ItemAction.None;
        // GeneralFormat and HeaderDateFormat are stored as given. This method does no check on
        // either pattern string.
        instance.timetableSettings.GeneralFormat = "ddd M/d/yyyy";
        instance.timetableSettings.GroupHours = State.Enabled;
        instance.timetableSettings.GroupHourCount = 1;
        instance.timetableSettings.HeaderDateFormat = "MMMM yyyy";
        // The four-argument FromArgb puts alpha 100 of 255 on black, giving a partly transparent
        // shadow color. HeaderShadowStyle is set to None right below, so this color and the offset
        // of 3 are stored next to a style of None.
        instance.timetableSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
        instance.timetableSettings.HeaderShadowOffset = 3;
        instance.timetableSettings.HeaderShadowStyle = ShadowStyle.None;
        instance.timetableSettings.InfoHeaderBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(160, 170, 220));
        instance.timetableSettings.InfoHeaderSize = 20;
        instance.timetableSettings.ItemOffset = 0;
        instance.timetableSettings.MainHeaderSize = 24;
        instance.timetableSettings.MaxAllDayItems = 4;
        instance.timetableSettings.MaxItemSize = 0;
        instance.timetableSettings.MinColumnSize = 20;
        instance.timetableSettings.MinItemSize = 15;
        instance.timetableSettings.MinuteFormat = MinuteFormat.LeadingZero;
        // NowColor and NowFillColor are both Orange, stored while ShowCurrentTime is set to
        // Disabled further down.
        instance.timetableSettings.NowColor = Color.Orange;
        instance.timetableSettings.NowFillColor = Color.Orange;
        // Qualified in full so the Orientation used is explicitly the one from
        // IxvoTran.Scheduling.WinForms among the several imported namespaces.
        instance.timetableSettings.Orientation = IxvoTran.Scheduling.WinForms.Orientation.Vertical;
        instance.timetableSettings.ReverseGrouping = State.Disabled;
        instance.timetableSettings.RotateHeaderTexts = State.Enabled;
        instance.timetableSettings.RotateTimelineTexts = State.Enabled;
        instance.timetableSettings.ScrollStep = 1;
        instance.timetableSettings.SecondTimelineOffset = 1;
        instance.timetableSettings.SecondTimelineStyle = IxvoTran.Scheduling.Alignment.None;
        instance.timetableSettings.SelectWholeDayOnHeaderClick = State.Enabled;
        instance.timetableSettings.ShowAM = State.Enabled;
        instance.timetableSettings.ShowCurrentTime = State.Disabled;
        instance.timetableSettings.ShowDayHeader = State.Enabled;
        instance.timetableSettings.ShowInfoHeader = State.Disabled;
        instance.timetableSettings.ShowItemSpans = State.Enabled;
        instance.timetableSettings.ShowMinutesInHourHeaders = State.Enabled;
        instance.timetableSettings.ShowMoreItemsCue = State.Enabled;
        instance.timetableSettings.ShowNavigationButtons = State.Disabled;
        instance.timetableSettings.ShowPadding = State.Enabled;
        instance.timetableSettings.ShowWorkTime = State.Enabled;
        // Set to 30 minutes while EnableSnapping above is Disabled. The interval and the flag are
        // separate assignments.
        instance.timetableSettings.SnapInterval = TimeSpanFactory.FromMinutes(30L);
        // These are System.Drawing.Font objects, which wrap GDI resources and implement
        // IDisposable. Each run of this method creates two new ones, a regular 8-point font for
        // text and a bold font of the same family and size for headers. Nothing in this method
        // disposes them or the fonts they replace.
        instance.timetableSettings.Style.Font = new Font("Microsoft Sans Serif", 8f);
        instance.timetableSettings.Style.TextColor = Color.DarkSlateBlue;
        instance.timetableSettings.Style.TextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.Style.TextShadowColor = Color.Black;
        instance.timetableSettings.Style.TextShadowOffset = 2;
        instance.timetableSettings.Style.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.timetableSettings.Style.TextLeftMargin = 0;
        instance.timetableSettings.Style.TextTopMargin = 0;
        instance.timetableSettings.Style.TextRightMargin = 0;
        instance.timetableSettings.Style.TextBottomMargin = 0;
        instance.timetableSettings.Style.BorderTopColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.BorderTopWidth = 1;
        instance.timetableSettings.Style.BorderLeftColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.BorderLeftWidth = 1;
        instance.timetableSettings.Style.BorderBottomColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.BorderBottomWidth = 1;
        instance.timetableSettings.Style.BorderRightColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.BorderRightWidth = 1;
        // Style.LineColor is DarkSlateBlue. CellStyle and WorkTimeCellStyle use LightSteelBlue,
        // and TimelineStyle uses SteelBlue.
        instance.timetableSettings.Style.LineColor = Color.DarkSlateBlue;
        instance.timetableSettings.Style.FillColor = Color.White;
        // Opaque (220, 220, 240), which is a little lighter than CellStyle's (210, 210, 240). It
        // is also the first color of both header gradients.
        instance.timetableSettings.Style.Brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(220, 220, 240));
        instance.timetableSettings.Style.HeaderFont = new Font("Microsoft Sans Serif", 8f, FontStyle.Bold);
        instance.timetableSettings.Style.HeaderTextColor = Color.DarkSlateBlue;
        instance.timetableSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.Style.HeaderTextShadowColor = Color.Black;
        instance.timetableSettings.Style.HeaderTextShadowOffset = 2;
        instance.timetableSettings.Style.HeaderTextLeftMargin = 0;
        instance.timetableSettings.Style.HeaderTextTopMargin = 0;
        instance.timetableSettings.Style.HeaderTextRightMargin = 0;
        instance.timetableSettings.Style.HeaderTextBottomMargin = 0;
        instance.timetableSettings.Style.HeaderBorderTopColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.HeaderBorderTopWidth = 0;
        instance.timetableSettings.Style.HeaderBorderLeftColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.HeaderBorderLeftWidth = 0;
        instance.timetableSettings.Style.HeaderBorderBottomColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.HeaderBorderBottomWidth = 0;
        instance.timetableSettings.Style.HeaderBorderRightColor = Color.LightSteelBlue;
        instance.timetableSettings.Style.HeaderBorderRightWidth = 0;
        instance.timetableSettings.Style.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        // A gradient from (220, 220, 240) to (160, 170, 220) with a third argument of 90.0f.
        // TimelineStyle's header uses the same two colors with 0.0f, so the two gradients differ
        // only in that float.
        instance.timetableSettings.Style.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(Color.FromArgb(220, 220, 240), Color.FromArgb(160, 170, 220), 90.0f);
        instance.timetableSettings.Style.Image = null;
        instance.timetableSettings.Style.ImageIndex = -2;
        instance.timetableSettings.Style.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.timetableSettings.Style.ImageTransparency = 255;
        instance.timetableSettings.SubHeaderSize = 0;
        instance.timetableSettings.TimelineSize = 40;
        instance.timetableSettings.TimelinePadding = 10;
        instance.timetableSettings.TimelineStyle.Font = null;
        instance.timetableSettings.TimelineStyle.TextColor = Color.DarkSlateBlue;
        instance.timetableSettings.TimelineStyle.TextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.TimelineStyle.TextShadowColor = Color.Black;
        instance.timetableSettings.TimelineStyle.TextShadowOffset = 2;
        instance.timetableSettings.TimelineStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.timetableSettings.TimelineStyle.TextLeftMargin = 0;
        instance.timetableSettings.TimelineStyle.TextTopMargin = 0;
        instance.timetableSettings.TimelineStyle.TextRightMargin = 0;
        instance.timetableSettings.TimelineStyle.TextBottomMargin = 0;
        // TimelineStyle takes its border colors from SystemColors, which follow the current
        // Windows color scheme at run time. ControlLight is used on top and left and ControlDark
        // on bottom and right. So the timeline partly depends on the user's system settings, not
        // only on this theme.
        instance.timetableSettings.TimelineStyle.BorderTopColor = SystemColors.ControlLight;
        instance.timetableSettings.TimelineStyle.BorderTopWidth = 1;
        instance.timetableSettings.TimelineStyle.BorderLeftColor = SystemColors.ControlLight;
        instance.timetableSettings.TimelineStyle.BorderLeftWidth = 1;
        instance.timetableSettings.TimelineStyle.BorderBottomColor = SystemColors.ControlDark;
        instance.timetableSettings.TimelineStyle.BorderBottomWidth = 1;
        instance.timetableSettings.TimelineStyle.BorderRightColor = SystemColors.ControlDark;
        instance.timetableSettings.TimelineStyle.BorderRightWidth = 1;
        instance.timetableSettings.TimelineStyle.LineColor = Color.SteelBlue;
        // Fill uses SystemColors.Window and the brush is a solid SystemColors.ActiveCaption. Both
        // can change with the system color scheme, unlike the fixed body colors of CellStyle and
        // Style.
        instance.timetableSettings.TimelineStyle.FillColor = SystemColors.Window;
        instance.timetableSettings.TimelineStyle.Brush = new IxvoTran.Drawing.SolidBrush(SystemColors.ActiveCaption);
        instance.timetableSettings.TimelineStyle.HeaderFont = null;
        instance.timetableSettings.TimelineStyle.HeaderTextColor = Color.DarkSlateBlue;
        instance.timetableSettings.TimelineStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.TimelineStyle.HeaderTextShadowColor = Color.Black;
        instance.timetableSettings.TimelineStyle.HeaderTextShadowOffset = 2;
        instance.timetableSettings.TimelineStyle.HeaderTextLeftMargin = 0;
        instance.timetableSettings.TimelineStyle.HeaderTextTopMargin = 0;
        instance.timetableSettings.TimelineStyle.HeaderTextRightMargin = 0;
        instance.timetableSettings.TimelineStyle.HeaderTextBottomMargin = 0;
        instance.timetableSettings.TimelineStyle.HeaderBorderTopColor = SystemColors.ControlLight;
        instance.timetableSettings.TimelineStyle.HeaderBorderTopWidth = 0;
        instance.timetableSettings.TimelineStyle.HeaderBorderLeftColor = SystemColors.ControlLight;
        instance.timetableSettings.TimelineStyle.HeaderBorderLeftWidth = 0;
        instance.timetableSettings.TimelineStyle.HeaderBorderBottomColor = SystemColors.ControlDark;
        instance.timetableSettings.TimelineStyle.HeaderBorderBottomWidth = 0;
        instance.timetableSettings.TimelineStyle.HeaderBorderRightColor = SystemColors.ControlDark;
        instance.timetableSettings.TimelineStyle.HeaderBorderRightWidth = 0;
        instance.timetableSettings.TimelineStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        instance.timetableSettings.TimelineStyle.HeaderBrush = new IxvoTran.Drawing.LinearGradientBrush(Color.FromArgb(220, 220, 240), Color.FromArgb(160, 170, 220), 0.0f);
        instance.timetableSettings.TimelineStyle.Image = null;
        instance.timetableSettings.TimelineStyle.ImageIndex = -2;
        instance.timetableSettings.TimelineStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.timetableSettings.TimelineStyle.ImageTransparency = 255;
        instance.timetableSettings.TwelveHourFormat = State.Enabled;
        instance.timetableSettings.UseZoom = State.Disabled;
        instance.timetableSettings.VisibleColumns = 1;
        // WorkTimeCellStyle mixes fixed and system colors. Text uses ControlText, fill uses Window
        // and the header borders use WindowFrame. Its body borders and line stay LightSteelBlue,
        // matching CellStyle.
        instance.timetableSettings.WorkTimeCellStyle.Font = null;
        instance.timetableSettings.WorkTimeCellStyle.TextColor = SystemColors.ControlText;
        instance.timetableSettings.WorkTimeCellStyle.TextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.WorkTimeCellStyle.TextShadowColor = Color.Black;
        instance.timetableSettings.WorkTimeCellStyle.TextShadowOffset = 2;
        instance.timetableSettings.WorkTimeCellStyle.TextAlignment = IxvoTran.Drawing.TextAlignment.TopLeft;
        instance.timetableSettings.WorkTimeCellStyle.TextLeftMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.TextTopMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.TextRightMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.TextBottomMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.BorderTopColor = Color.LightSteelBlue;
        instance.timetableSettings.WorkTimeCellStyle.BorderTopWidth = 1;
        instance.timetableSettings.WorkTimeCellStyle.BorderLeftColor = Color.LightSteelBlue;
        instance.timetableSettings.WorkTimeCellStyle.BorderLeftWidth = 1;
        instance.timetableSettings.WorkTimeCellStyle.BorderBottomColor = Color.LightSteelBlue;
        instance.timetableSettings.WorkTimeCellStyle.BorderBottomWidth = 1;
        instance.timetableSettings.WorkTimeCellStyle.BorderRightColor = Color.LightSteelBlue;
        instance.timetableSettings.WorkTimeCellStyle.BorderRightWidth = 1;
        instance.timetableSettings.WorkTimeCellStyle.LineColor = Color.LightSteelBlue;
        instance.timetableSettings.WorkTimeCellStyle.FillColor = SystemColors.Window;
        // Brush is null here, whereas CellStyle sets a light blue SolidBrush. With only FillColor
        // set, this block's body colors come entirely from the system Window color.
        instance.timetableSettings.WorkTimeCellStyle.Brush = null;
        instance.timetableSettings.WorkTimeCellStyle.HeaderFont = null;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextColor = SystemColors.ControlText;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextShadowStyle = ShadowStyle.None;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextShadowColor = Color.Black;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextShadowOffset = 2;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextLeftMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextTopMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextRightMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextBottomMargin = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderTopColor = SystemColors.WindowFrame;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderTopWidth = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftColor = SystemColors.WindowFrame;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderLeftWidth = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomColor = SystemColors.WindowFrame;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderBottomWidth = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderRightColor = SystemColors.WindowFrame;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBorderRightWidth = 0;
        instance.timetableSettings.WorkTimeCellStyle.HeaderTextAlignment = IxvoTran.Drawing.TextAlignment.MiddleCenter;
        instance.timetableSettings.WorkTimeCellStyle.HeaderBrush = null;
        instance.timetableSettings.WorkTimeCellStyle.Image = null;
        instance.timetableSettings.WorkTimeCellStyle.ImageIndex = -2;
        instance.timetableSettings.WorkTimeCellStyle.ImageAlignment = IxvoTran.Drawing.ImageAlignment.Center;
        instance.timetableSettings.WorkTimeCellStyle.ImageTransparency = 255;
        // Work time runs from hour 8 to hour 17, so with these values the end hour exceeds the
        // start hour by 17 - 8 = 9.
        instance.timetableSettings.WorkTimeEndHour = 17;
        instance.timetableSettings.WorkTimeStartHour = 8;
        // Last assignment of the method. ZoomFactor 100 is stored even though UseZoom was set to
        // Disabled above.
        instance.timetableSettings.ZoomFactor = 100;
    }
}
