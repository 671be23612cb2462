/*
 * Builds one fully populated ResourceViewSettings for the black theme and stores it on the shared
 * theme instance. The single static method fills the local settings object in a fixed order: the
 * view-wide flags and sizes, then the body Style, then the WeekendStyle, then the bottom, middle
 * and top timeline settings, each with its own style block. The result is assigned to Instance
 * only as the last step, so the instance field never holds a partly filled object. Several values
 * are routed through a few locals near the top so one edit changes every place that reads them.
 */
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Scheduling.WinForms;
using IxvoTran.Scheduling;
using SolidBrush = IxvoTran.Drawing.SolidBrush;

	sealed partial class BlackTheme : Theme
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is replacing
		/// Instance.resourceViewSettings. Instance must already be non-null when the final line
		/// runs, or the assignment throws a NullReferenceException after all the work above has
		/// been done.
		/// </summary>
		private static void InitializeStandardResourceViewSettings()
		{
			// A new settings object is built on every call, so calling this again swaps in a fresh
			// object instead of editing the one that Instance already holds.
			ResourceViewSettings rvSettings = new ResourceViewSettings(null);
            // The locals below feed more than one property, so changing one of them changes every
            // style that reads it. For example, headerShadowOffset_Type (2) sets TextShadowOffset
            // on all five styles.
            ResourceViewStyle viewStyle_Type = ResourceViewStyle.General;
            LineStyle gridStyle_Type = LineStyle.Dotted;
            LineStyle innerGridStyle_Type = LineStyle.Dotted;
            int rowHeaderSize_Type = 100;
            // This value feeds the body TextShadowOffset of each style. It does not feed the
            // view's HeaderShadowOffset, which is set to the literal 3 further down.
            int headerShadowOffset_Type = 2;
            // This value feeds HeaderTextShadowOffset on all five styles.
            int headerTextShadowOffset_Type = 2;
            // This alignment is used only by the three timeline styles. Style and WeekendStyle set
            // HeaderTextAlignment to the literal MiddleCenter instead, so editing this local
            // leaves those two unchanged.
            TextAlignment headerTextAlignment_Type = TextAlignment.MiddleLeft;
            
			// Row headers can neither be resized nor moved by these settings, while rows stay
			// expandable and collisions stay enabled.
			rvSettings.AllowResizeRowHeaders = State.Disabled;
            rvSettings.AllowMoveRowHeaders = State.Disabled;
			rvSettings.EnableCollisions = State.Enabled;
			rvSettings.EnableRowTitleFormat = State.Disabled;
			rvSettings.ExpandableRows = State.Enabled;
            // ItemAction.None is chosen here, so no item action is tied to expanding the active
            // item.
            rvSettings.ExpandActiveItemOn = ItemAction.None;
			rvSettings.GridStyle = gridStyle_Type;
			rvSettings.GroupRowHeader = State.Enabled;
			// Color.FromArgb with an alpha of 100 out of 255 gives a partly transparent black.
			// HeaderShadowStyle is still set to None on the next lines.
			rvSettings.HeaderShadowColor = Color.FromArgb(100, 0, 0, 0);
			rvSettings.HeaderShadowOffset = 3;
			rvSettings.HeaderShadowStyle = ShadowStyle.None;
			// HeaderSpacing is given the literal -1. Keep it as it stands unless the consumer of
			// this property is checked.
			rvSettings.HeaderSpacing = -1;
			rvSettings.InnerGridStyle = innerGridStyle_Type;
			// LaneSize, the item size bounds, MinResourceLength and MinRowSize are plain numbers
			// in the units the settings type uses. MaxItemSize is given 0 and MinItemSize is given
			// 15.
			rvSettings.LaneSize = 26;
			rvSettings.MinItemSize = 15;
			rvSettings.MaxItemSize = 0;
			rvSettings.MinResourceLength = 50;
			rvSettings.MinRowSize = 20;
			// Exact length and ItemBounds resizing are the enum choices that decide how a
			// resource's length is measured and resized.
			rvSettings.ResourceLengthMethod = ResourceLengthMethod.Exact;
			rvSettings.ResourceResizeMethod = ResourceResizeMethod.ItemBounds;
			rvSettings.RowHeaderSize = rowHeaderSize_Type;
			// A row title format is loaded from the string resources even though
			// EnableRowTitleFormat was set to Disabled above. Both settings are stored on the
			// object.
			rvSettings.RowTitleFormat = StringResources.GetString(32416);
			// Scrolling moves by one day, and snapping (SnapUnit Day, SnapUnitCount 1) uses the
			// same step. This matches the bottom timeline's unit of one day set further down.
			rvSettings.ScrollStep = TimeSpanFactory.OneDay;
			rvSettings.ShowPaddingDates = State.Enabled;
			rvSettings.ShowResourceDuration = State.Enabled;
			rvSettings.ShowSubTicks = State.Disabled;
			rvSettings.SnapUnit = TimeUnit.Day;
			rvSettings.SnapUnitCount = 1;
			rvSettings.SubTickSize = 4;
			// Timelines is set to 2, while all three timeline settings objects (bottom, middle and
			// top) are filled in below regardless of this count.
			rvSettings.Timelines = 2;
			rvSettings.TimelineScale = 100;
			rvSettings.ViewStyle = viewStyle_Type;
			// VisibleRows is set to 1.
			rvSettings.VisibleRows = 1;
	
			// Every style in this method gets its own new regular and bold Font, all with the same
			// family name from string resource 32350 at 8 points. Font is IDisposable, so each
			// block creates separate GDI+ objects that are not shared between styles.
			rvSettings.Style.Font = new Font(StringResources.GetString(32350), 8f, FontStyle.Regular);
			// The body Style takes its colors from SystemColors, so they follow the current
			// Windows color scheme rather than fixed values.
			rvSettings.Style.TextColor = SystemColors.ControlText;
			rvSettings.Style.TextShadowStyle = ShadowStyle.None;
			rvSettings.Style.TextShadowColor = Color.Black;
			rvSettings.Style.TextShadowOffset = headerShadowOffset_Type;
			rvSettings.Style.TextAlignment = TextAlignment.TopLeft;
			rvSettings.Style.TextLeftMargin = 0;
			rvSettings.Style.TextTopMargin = 0;
			rvSettings.Style.TextRightMargin = 0;
			rvSettings.Style.TextBottomMargin = 0;
			// Body borders are one unit wide on every side. Top and left use ControlLight, while
			// bottom and right use ControlDark.
			rvSettings.Style.BorderTopColor = SystemColors.ControlLight;
			rvSettings.Style.BorderTopWidth = 1;
			rvSettings.Style.BorderLeftColor = SystemColors.ControlLight;
			rvSettings.Style.BorderLeftWidth = 1;
			rvSettings.Style.BorderBottomColor = SystemColors.ControlDark;
			rvSettings.Style.BorderBottomWidth = 1;
			rvSettings.Style.BorderRightColor = SystemColors.ControlDark;
			rvSettings.Style.BorderRightWidth = 1;
			rvSettings.Style.LineColor = SystemColors.WindowFrame;
			// FillColor and Brush are both set to SystemColors.Window. Keep the two in step when
			// changing the fill, since each is set on its own.
			rvSettings.Style.FillColor = SystemColors.Window;
			rvSettings.Style.Brush = new SolidBrush(SystemColors.Window);
			// Header text is bold HighlightText drawn over an ActiveCaption brush, with
			// MiddleCenter alignment.
			rvSettings.Style.HeaderFont = new Font(StringResources.GetString(32350), 8f, FontStyle.Bold);
			rvSettings.Style.HeaderTextColor = SystemColors.HighlightText;
			rvSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			rvSettings.Style.HeaderTextShadowColor = Color.Black;
			rvSettings.Style.HeaderTextShadowOffset = headerTextShadowOffset_Type;
			rvSettings.Style.HeaderTextLeftMargin = 0;
			rvSettings.Style.HeaderTextTopMargin = 0;
			rvSettings.Style.HeaderTextRightMargin = 0;
			rvSettings.Style.HeaderTextBottomMargin = 0;
			// Header border colors are set, but every header border width is 0 in this style.
			rvSettings.Style.HeaderBorderTopColor = SystemColors.ControlLight;
			rvSettings.Style.HeaderBorderTopWidth = 0;
			rvSettings.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
			rvSettings.Style.HeaderBorderLeftWidth = 0;
			rvSettings.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
			rvSettings.Style.HeaderBorderBottomWidth = 0;
			rvSettings.Style.HeaderBorderRightColor = SystemColors.ControlDark;
			rvSettings.Style.HeaderBorderRightWidth = 0;
			rvSettings.Style.HeaderTextAlignment = TextAlignment.MiddleCenter;
			rvSettings.Style.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
			rvSettings.Style.Image = null;
			// ImageIndex is given the literal -2 and Image is null. The same pair is repeated in
			// every style block below.
			rvSettings.Style.ImageIndex = -2;
			rvSettings.Style.ImageAlignment = ImageAlignment.Center;
            // ImageTransparency is set to 255, the largest value a byte can hold. This same value
            // is repeated in every style.
            rvSettings.Style.ImageTransparency = 255;

			// WeekendStyle uses fixed Color values rather than SystemColors, so unlike the other
			// styles it does not change when the Windows color scheme changes.
			rvSettings.WeekendStyle.Font = new Font(StringResources.GetString(32350), 8f, FontStyle.Regular);
			rvSettings.WeekendStyle.TextColor = Color.Black;
			rvSettings.WeekendStyle.TextShadowStyle = ShadowStyle.None;
			rvSettings.WeekendStyle.TextShadowColor = Color.Black;
			rvSettings.WeekendStyle.TextShadowOffset = headerShadowOffset_Type;
			rvSettings.WeekendStyle.TextAlignment = TextAlignment.TopLeft;
			rvSettings.WeekendStyle.TextLeftMargin = 0;
			rvSettings.WeekendStyle.TextTopMargin = 0;
			rvSettings.WeekendStyle.TextRightMargin = 0;
			rvSettings.WeekendStyle.TextBottomMargin = 0;
			// All four weekend body borders are black and one unit wide. This differs from the
			// light and dark pairs used by the other styles.
			rvSettings.WeekendStyle.BorderTopColor = Color.Black;
			rvSettings.WeekendStyle.BorderTopWidth = 1;
			rvSettings.WeekendStyle.BorderLeftColor = Color.Black;
			rvSettings.WeekendStyle.BorderLeftWidth = 1;
			rvSettings.WeekendStyle.BorderBottomColor = Color.Black;
			rvSettings.WeekendStyle.BorderBottomWidth = 1;
			rvSettings.WeekendStyle.BorderRightColor = Color.Black;
			rvSettings.WeekendStyle.BorderRightWidth = 1;
			rvSettings.WeekendStyle.LineColor = Color.Black;
			// The weekend fill is white, and FillColor and Brush again carry the same color.
			rvSettings.WeekendStyle.FillColor = Color.White;
			rvSettings.WeekendStyle.Brush = new SolidBrush(Color.White);
			// Weekend header text is bold white with zero-width header borders.
			rvSettings.WeekendStyle.HeaderFont = new Font(StringResources.GetString(32350), 8f, FontStyle.Bold);
			rvSettings.WeekendStyle.HeaderTextColor = Color.White;
			rvSettings.WeekendStyle.HeaderTextShadowStyle = ShadowStyle.None;
			rvSettings.WeekendStyle.HeaderTextShadowColor = Color.Black;
			rvSettings.WeekendStyle.HeaderTextShadowOffset = headerTextShadowOffset_Type;
			rvSettings.WeekendStyle.HeaderTextLeftMargin = 0;
			rvSettings.WeekendStyle.HeaderTextTopMargin = 0;
			rvSettings.WeekendStyle.HeaderTextRightMargin = 0;
			rvSettings.WeekendStyle.HeaderTextBottomMargin = 0;
			rvSettings.WeekendStyle.HeaderBorderTopColor = Color.Black;
			rvSettings.WeekendStyle.HeaderBorderTopWidth = 0;
			rvSettings.WeekendStyle.HeaderBorderLeftColor = Color.Black;
			rvSettings.WeekendStyle.HeaderBorderLeftWidth = 0;
			rvSettings.WeekendStyle.HeaderBorderBottomColor = Color.Black;
			rvSettings.WeekendStyle.HeaderBorderBottomWidth = 0;
			rvSettings.WeekendStyle.HeaderBorderRightColor = Color.Black;
			rvSettings.WeekendStyle.HeaderBorderRightWidth = 0;
			rvSettings.WeekendStyle.HeaderTextAlignment = TextAlignment.MiddleCenter;
			// The three-argument Color.FromArgb gives a fully opaque RGB color for the weekend
			// header background.
			rvSettings.WeekendStyle.HeaderBrush = new SolidBrush(Color.FromArgb(10, 36, 106));
			rvSettings.WeekendStyle.Image = null;
			rvSettings.WeekendStyle.ImageIndex = -2;
			rvSettings.WeekendStyle.ImageAlignment = ImageAlignment.Center;
            rvSettings.WeekendStyle.ImageTransparency = 255;

			// The bottom timeline takes its date format from a string resource and is 24 high. Its
			// text spanning is off, and SpanCellCount is 0.
			rvSettings.BottomTimelineSettings.Format = StringResources.GetString(32375);
			// NowColor and NowFillColor are set to orange while ShowCurrentTime is Disabled. The
			// colors are stored either way.
			rvSettings.BottomTimelineSettings.NowColor = Color.Orange;
			rvSettings.BottomTimelineSettings.NowFillColor = Color.Orange;
			rvSettings.BottomTimelineSettings.ShowCurrentTime = State.Disabled;
			rvSettings.BottomTimelineSettings.ShowTicks = State.Enabled;
			rvSettings.BottomTimelineSettings.Size = 24;
			rvSettings.BottomTimelineSettings.SpanCellCount = 0;
			rvSettings.BottomTimelineSettings.SpanTexts = State.Disabled;

			// The three timeline style blocks repeat the body Style's SystemColors scheme value
			// for value. The one difference is that HeaderTextAlignment comes from
			// headerTextAlignment_Type (MiddleLeft).
			rvSettings.BottomTimelineSettings.Style.Font = new Font(StringResources.GetString(32350), 8f, FontStyle.Regular);
			rvSettings.BottomTimelineSettings.Style.TextColor = SystemColors.ControlText;
			rvSettings.BottomTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
			rvSettings.BottomTimelineSettings.Style.TextShadowColor = Color.Black;
			rvSettings.BottomTimelineSettings.Style.TextShadowOffset = headerShadowOffset_Type;
			rvSettings.BottomTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
			rvSettings.BottomTimelineSettings.Style.TextLeftMargin = 0;
			rvSettings.BottomTimelineSettings.Style.TextTopMargin = 0;
			rvSettings.BottomTimelineSettings.Style.TextRightMargin = 0;
			rvSettings.BottomTimelineSettings.Style.TextBottomMargin = 0;
			rvSettings.BottomTimelineSettings.Style.BorderTopColor = SystemColors.ControlLight;
			rvSettings.BottomTimelineSettings.Style.BorderTopWidth = 1;
			rvSettings.BottomTimelineSettings.Style.BorderLeftColor = SystemColors.ControlLight;
			rvSettings.BottomTimelineSettings.Style.BorderLeftWidth = 1;
			rvSettings.BottomTimelineSettings.Style.BorderBottomColor = SystemColors.ControlDark;
			rvSettings.BottomTimelineSettings.Style.BorderBottomWidth = 1;
			rvSettings.BottomTimelineSettings.Style.BorderRightColor = SystemColors.ControlDark;
			rvSettings.BottomTimelineSettings.Style.BorderRightWidth = 1;
			rvSettings.BottomTimelineSettings.Style.LineColor = SystemColors.WindowFrame;
			rvSettings.BottomTimelineSettings.Style.FillColor = SystemColors.Window;
			rvSettings.BottomTimelineSettings.Style.Brush = new SolidBrush(SystemColors.Window);
			rvSettings.BottomTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(32350), 8f, FontStyle.Bold);
			rvSettings.BottomTimelineSettings.Style.HeaderTextColor = SystemColors.HighlightText;
			rvSettings.BottomTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			rvSettings.BottomTimelineSettings.Style.HeaderTextShadowColor = Color.Black;
			rvSettings.BottomTimelineSettings.Style.HeaderTextShadowOffset = headerTextShadowOffset_Type;
			rvSettings.BottomTimelineSettings.Style.HeaderTextLeftMargin = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderTextTopMargin = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderTextRightMargin = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderTextBottomMargin = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderTopColor = SystemColors.ControlLight;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderTopWidth = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderLeftWidth = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderBottomWidth = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderRightColor = SystemColors.ControlDark;
			rvSettings.BottomTimelineSettings.Style.HeaderBorderRightWidth = 0;
			rvSettings.BottomTimelineSettings.Style.HeaderTextAlignment = headerTextAlignment_Type;
			rvSettings.BottomTimelineSettings.Style.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
			rvSettings.BottomTimelineSettings.Style.Image = null;
			rvSettings.BottomTimelineSettings.Style.ImageIndex = -2;
			rvSettings.BottomTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
            rvSettings.BottomTimelineSettings.Style.ImageTransparency = 255;

			// The bottom timeline steps one day per unit, the same as ScrollStep and the snap
			// settings.
			rvSettings.BottomTimelineSettings.TickSize = 7;
			rvSettings.BottomTimelineSettings.Unit = TimeUnit.Day;
			rvSettings.BottomTimelineSettings.UnitCount = 1;

			// The middle timeline uses its own format resource and steps one month per unit. Its
			// size, ticks and colors match the bottom timeline.
			rvSettings.MiddleTimelineSettings.Format = StringResources.GetString(32279);
			rvSettings.MiddleTimelineSettings.NowColor = Color.Orange;
			rvSettings.MiddleTimelineSettings.NowFillColor = Color.Orange;
			rvSettings.MiddleTimelineSettings.ShowCurrentTime = State.Disabled;
			rvSettings.MiddleTimelineSettings.ShowTicks = State.Enabled;
			rvSettings.MiddleTimelineSettings.Size = 24;
			rvSettings.MiddleTimelineSettings.SpanCellCount = 0;
			rvSettings.MiddleTimelineSettings.SpanTexts = State.Disabled;

			rvSettings.MiddleTimelineSettings.Style.Font = new Font(StringResources.GetString(32350), 8f, FontStyle.Regular);
			rvSettings.MiddleTimelineSettings.Style.TextColor = SystemColors.ControlText;
			rvSettings.MiddleTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
			rvSettings.MiddleTimelineSettings.Style.TextShadowColor = Color.Black;
			rvSettings.MiddleTimelineSettings.Style.TextShadowOffset = headerShadowOffset_Type;
			rvSettings.MiddleTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
			rvSettings.MiddleTimelineSettings.Style.TextLeftMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.TextTopMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.TextRightMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.TextBottomMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.BorderTopColor = SystemColors.ControlLight;
			rvSettings.MiddleTimelineSettings.Style.BorderTopWidth = 1;
			rvSettings.MiddleTimelineSettings.Style.BorderLeftColor = SystemColors.ControlLight;
			rvSettings.MiddleTimelineSettings.Style.BorderLeftWidth = 1;
			rvSettings.MiddleTimelineSettings.Style.BorderBottomColor = SystemColors.ControlDark;
			rvSettings.MiddleTimelineSettings.Style.BorderBottomWidth = 1;
			rvSettings.MiddleTimelineSettings.Style.BorderRightColor = SystemColors.ControlDark;
			rvSettings.MiddleTimelineSettings.Style.BorderRightWidth = 1;
			rvSettings.MiddleTimelineSettings.Style.LineColor = SystemColors.WindowFrame;
			rvSettings.MiddleTimelineSettings.Style.FillColor = SystemColors.Window;
			rvSettings.MiddleTimelineSettings.Style.Brush = new SolidBrush(SystemColors.Window);
			rvSettings.MiddleTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(32350), 8f, FontStyle.Bold);
			rvSettings.MiddleTimelineSettings.Style.HeaderTextColor = SystemColors.HighlightText;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextShadowColor = Color.Black;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextShadowOffset = headerTextShadowOffset_Type;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextLeftMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextTopMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextRightMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderTextBottomMargin = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderTopColor = SystemColors.ControlLight;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderTopWidth = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderLeftWidth = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderBottomWidth = 0;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderRightColor = SystemColors.ControlDark;
			rvSettings.MiddleTimelineSettings.Style.HeaderBorderRightWidth = 0;
			// Like the bottom timeline, this header alignment is read from the shared local.
			// Setting it here directly would let it differ from the other two timelines.
			rvSettings.MiddleTimelineSettings.Style.HeaderTextAlignment = headerTextAlignment_Type;
			rvSettings.MiddleTimelineSettings.Style.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
			rvSettings.MiddleTimelineSettings.Style.Image = null;
			rvSettings.MiddleTimelineSettings.Style.ImageIndex = -2;
			rvSettings.MiddleTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
            rvSettings.MiddleTimelineSettings.Style.ImageTransparency = 255;

			rvSettings.MiddleTimelineSettings.TickSize = 7;
			// The units go from Day at the bottom to Month in the middle to Year at the top, each
			// with a UnitCount of 1.
			rvSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
			rvSettings.MiddleTimelineSettings.UnitCount = 1;

			// The top timeline has its own format resource and a Size of 30, taller than the 24
			// used by the bottom and middle timelines.
			rvSettings.TopTimelineSettings.Format = StringResources.GetString(32270);
			rvSettings.TopTimelineSettings.NowColor = Color.Orange;
			rvSettings.TopTimelineSettings.NowFillColor = Color.Orange;
			rvSettings.TopTimelineSettings.ShowCurrentTime = State.Disabled;
			rvSettings.TopTimelineSettings.ShowTicks = State.Enabled;
			rvSettings.TopTimelineSettings.Size = 30;
			rvSettings.TopTimelineSettings.SpanCellCount = 0;
			rvSettings.TopTimelineSettings.SpanTexts = State.Disabled;

			rvSettings.TopTimelineSettings.Style.Font = new Font(StringResources.GetString(32350), 8f, FontStyle.Regular);
			rvSettings.TopTimelineSettings.Style.TextColor = SystemColors.ControlText;
			rvSettings.TopTimelineSettings.Style.TextShadowStyle = ShadowStyle.None;
			rvSettings.TopTimelineSettings.Style.TextShadowColor = Color.Black;
			rvSettings.TopTimelineSettings.Style.TextShadowOffset = headerShadowOffset_Type;
			rvSettings.TopTimelineSettings.Style.TextAlignment = TextAlignment.TopLeft;
			rvSettings.TopTimelineSettings.Style.TextLeftMargin = 0;
			rvSettings.TopTimelineSettings.Style.TextTopMargin = 0;
			rvSettings.TopTimelineSettings.Style.TextRightMargin = 0;
			rvSettings.TopTimelineSettings.Style.TextBottomMargin = 0;
			rvSettings.TopTimelineSettings.Style.BorderTopColor = SystemColors.ControlLight;
			rvSettings.TopTimelineSettings.Style.BorderTopWidth = 1;
			rvSettings.TopTimelineSettings.Style.BorderLeftColor = SystemColors.ControlLight;
			rvSettings.TopTimelineSettings.Style.BorderLeftWidth = 1;
			rvSettings.TopTimelineSettings.Style.BorderBottomColor = SystemColors.ControlDark;
			rvSettings.TopTimelineSettings.Style.BorderBottomWidth = 1;
			rvSettings.TopTimelineSettings.Style.BorderRightColor = SystemColors.ControlDark;
			rvSettings.TopTimelineSettings.Style.BorderRightWidth = 1;
			rvSettings.TopTimelineSettings.Style.LineColor = SystemColors.WindowFrame;
			rvSettings.TopTimelineSettings.Style.FillColor = SystemColors.Window;
			rvSettings.TopTimelineSettings.Style.Brush = new SolidBrush(SystemColors.Window);
			rvSettings.TopTimelineSettings.Style.HeaderFont = new Font(StringResources.GetString(32350), 8f, FontStyle.Bold);
			rvSettings.TopTimelineSettings.Style.HeaderTextColor = SystemColors.HighlightText;
			rvSettings.TopTimelineSettings.Style.HeaderTextShadowStyle = ShadowStyle.None;
			rvSettings.TopTimelineSettings.Style.HeaderTextShadowColor = Color.Black;
			rvSettings.TopTimelineSettings.Style.HeaderTextShadowOffset = headerTextShadowOffset_Type;
			rvSettings.TopTimelineSettings.Style.HeaderTextLeftMargin = 0;
			rvSettings.TopTimelineSettings.Style.HeaderTextTopMargin = 0;
			rvSettings.TopTimelineSettings.Style.HeaderTextRightMargin = 0;
			rvSettings.TopTimelineSettings.Style.HeaderTextBottomMargin = 0;
			rvSettings.TopTimelineSettings.Style.HeaderBorderTopColor = SystemColors.ControlLight;
			rvSettings.TopTimelineSettings.Style.HeaderBorderTopWidth = 0;
			rvSettings.TopTimelineSettings.Style.HeaderBorderLeftColor = SystemColors.ControlLight;
			rvSettings.TopTimelineSettings.Style.HeaderBorderLeftWidth = 0;
			rvSettings.TopTimelineSettings.Style.HeaderBorderBottomColor = SystemColors.ControlDark;
			rvSettings.TopTimelineSettings.Style.HeaderBorderBottomWidth = 0;
			rvSettings.TopTimelineSettings.Style.HeaderBorderRightColor = SystemColors.ControlDark;
			rvSettings.TopTimelineSettings.Style.HeaderBorderRightWidth = 0;
			// This is the third and last use of headerTextAlignment_Type.
			rvSettings.TopTimelineSettings.Style.HeaderTextAlignment = headerTextAlignment_Type;
			rvSettings.TopTimelineSettings.Style.HeaderBrush = new SolidBrush(SystemColors.ActiveCaption);
			rvSettings.TopTimelineSettings.Style.Image = null;
			rvSettings.TopTimelineSettings.Style.ImageIndex = -2;
			rvSettings.TopTimelineSettings.Style.ImageAlignment = ImageAlignment.Center;
            rvSettings.TopTimelineSettings.Style.ImageTransparency = 255;

			rvSettings.TopTimelineSettings.TickSize = 7;
			// The top timeline steps one year per unit.
			rvSettings.TopTimelineSettings.Unit = TimeUnit.Year;
			rvSettings.TopTimelineSettings.UnitCount = 1;

			// Publishing happens only here, after every nested style and timeline has been filled.
			// Code that reads Instance.resourceViewSettings therefore sees either the previous
			// object or this complete one, and never a half-built object.
			Instance.resourceViewSettings = rvSettings;
		}
	}
