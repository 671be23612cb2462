/*
 * Holds per-cell display settings for one cell kind. Every property may carry a local value; if it
 * has none, it falls back to the calendar's effective theme settings for that kind, and to a fixed
 * default when there is no calendar. A sentinel marks "no local value": -1 for the integers,
 * Unspecified for the enums, Color.Empty for the colors and null for the strings. Each
 * ShouldSerialize method reports whether its local value is set, and each Reset method writes the
 * sentinel back through the setter. Setters notify the owner only on a real change, asking for
 * either a layout pass or just a repaint.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms {

/// <summary>
/// ExpandableObjectConverter lets a property grid show this object as an expandable node of
/// sub-properties.
/// </summary>
[global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
public sealed class CellSettings : ViewSettings {
    private CellKind cellType;
    private Style style;
    private int margin;
    private Position headerPosition;
    private int headerSize;
    private State showToday;
    private System.Drawing.Color todayColor;
    private System.Drawing.Color todayFillColor;
    private string generalFormat;
    private string firstDayOfMonthFormat;
    private string firstDayOfYearFormat;
    private State rotateHeader;

    /// <summary>
    /// Every field starts at its sentinel, so each getter begins by returning theme or default
    /// values.
    /// </summary>
    internal CellSettings(Calendar calendar, CellKind cellType) : base(calendar) {
        this.cellType = cellType;
        this.margin = -1;
        this.headerPosition = Position.Unspecified;
        this.headerSize = -1;
        this.showToday = State.Unspecified;
        this.todayColor = Color.Empty;
        this.todayFillColor = Color.Empty;
        this.generalFormat = null;
        this.firstDayOfMonthFormat = null;
        this.firstDayOfYearFormat = null;
        this.rotateHeader = State.Unspecified;

        // With a calendar, the style is built from the theme's cell style for this kind, and the
        // object subscribes to style changes and theme changes. Without a calendar it gets a plain
        // Style and no handlers.
        if (Calendar != null) {
            this.style = new Style(calendar.GetEffectiveTheme().GetCellSettings(cellType).Style);
            this.style.Changed += new EventHandler(OnStyleChanged);
            calendar.ThemeChanged += new EventHandler(OnThemeChanged);
        }
        else this.style = new Style();
    }

    /// <summary>
    /// True when at least one of the eleven properties holds a local value, or when the style
    /// itself reports that it should be serialized.
    /// </summary>
    internal bool ShouldSerialize() {
        if (ShouldSerializeFirstDayOfMonthFormat() ||
            ShouldSerializeFirstDayOfYearFormat() ||
            ShouldSerializeGeneralFormat() ||
            ShouldSerializeHeaderPosition() ||
            ShouldSerializeHeaderSize() ||
            ShouldSerializeMargin() ||
            ShouldSerializeRotateHeader() ||
            ShouldSerializeShowToday() ||
            ShouldSerializeStyle() ||
            ShouldSerializeTodayColor() ||
            ShouldSerializeTodayFillColor())
            return true;

        return false;
    }

    /// <summary>
    /// Clears all eleven properties in turn. Each reset that changes a stored value raises its own
    /// notification, so one call can notify several times.
    /// </summary>
    internal void Reset() {
        ResetFirstDayOfMonthFormat();
        ResetFirstDayOfYearFormat();
        ResetGeneralFormat();
        ResetHeaderPosition();
        ResetHeaderSize();
        ResetMargin();
        ResetRotateHeader();
        ResetShowToday();
        ResetStyle();
        ResetTodayColor();
        ResetTodayFillColor();
    }

    /// <summary>
    /// Any change inside the style invalidates layout for every cell type (CellTypeFlags.All), not
    /// just the AllDayArea flag used by the other setters.
    /// </summary>
    private void OnStyleChanged(object sender, EventArgs e) {
        OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
    }

    /// <summary>
    /// Re-points the style's cascade source at the current theme's cell style for this kind.
    /// Without a calendar nothing changes.
    /// </summary>
    private void OnThemeChanged(object sender, System.EventArgs e) {
        if (Calendar != null)
            style.SetCascadeStyle(Calendar.GetEffectiveTheme().GetCellSettings(cellType).Style);
    }

    [global::System.ComponentModel.Description("The default visual appearance of calendar elements.")]
    public override Style Style {
        get { return style; }
        set {
            // Null is rejected with ArgumentNullException before the current style is touched.
            if (value == null)
                throw new ArgumentNullException(global::StringResources.GetString(9020),
                    global::MessageFormatter.Format(global::StringResources.GetString(12161), new object[] { global::StringResources.GetString(9010) }));

            // The old style loses the change handler and its cascade source before the new one is
            // adopted. This keeps the old style from triggering layout on this object afterwards.
            style.Changed -= new System.EventHandler(this.OnStyleChanged);
            style.SetCascadeStyle(null);
            style = value;
            // Without a calendar the new style gets no cascade source. It then gets the handler,
            // followed by one layout notification for all cell types.
            if (Calendar != null)
                style.SetCascadeStyle(Calendar.GetEffectiveTheme().GetCellSettings(cellType).Style);
            style.Changed += new System.EventHandler(this.OnStyleChanged);
            OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.All);
        }
    }

    private bool ShouldSerializeStyle() {
        return this.style.ShouldSerialize();
    }

    /// <summary>
    /// Resets the current style object in place rather than replacing it, so handlers and the
    /// cascade stay attached.
    /// </summary>
    private void ResetStyle() {
        this.style.Reset();
    }

    [global::System.ComponentModel.Description("The distance between the outermost border of the cell and the cell contents.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public int Margin {
        get {
            // Getter order is local value, then the theme value for this cell kind, then 0 when
            // there is no calendar.
            if (margin != -1)
                return margin;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).Margin;
            return 0;
        }
        set {
            // -1 is accepted as the unset marker; other negatives go to ThrowArgumentOutOfRange
            // before any assignment. For example, Margin = -1 makes the getter fall back to the
            // theme, while Margin = 4 stores 4 and notifies layout.
            if (value != -1) {
                if (value < 0)
                    global::ScheduleHelpers.ThrowArgumentOutOfRange(global::StringResources.GetString(21815),
                        global::MessageFormatter.Format(global::StringResources.GetString(21479), new object[] { value, global::StringResources.GetString(21785), 0 }));
            }
            // Assigning the current value raises no notification.
            if (margin != value) {
                margin = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeMargin() {
        return margin != -1;
    }

    private void ResetMargin() {
        this.Margin = -1;
    }

    [global::System.ComponentModel.Description("The position of the cell header.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public Position HeaderPosition {
        // Setting Unspecified removes the local position. The fallback chain ends at Top when
        // there is no calendar.
        get {
            if (headerPosition != Position.Unspecified)
                return headerPosition;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).HeaderPosition;
            return Position.Top;
        }
        set {
            if (headerPosition != value) {
                headerPosition = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeHeaderPosition() {
        return headerPosition != Position.Unspecified;
    }

    private void ResetHeaderPosition() {
        this.HeaderPosition = Position.Unspecified;
    }

    [global::System.ComponentModel.Description("The size of the cell header in pixels.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public int HeaderSize {
        // Same fallback chain as Margin, ending at 20 pixels when there is no calendar.
        get {
            if (headerSize != -1)
                return headerSize;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).HeaderSize;
            return 20;
        }
        set {
            // As with Margin, -1 clears the local value and other negatives go to
            // ThrowArgumentOutOfRange.
            if (value != -1) {
                if (value < 0)
                    global::ScheduleHelpers.ThrowArgumentOutOfRange(global::StringResources.GetString(21378),
                        global::MessageFormatter.Format(global::StringResources.GetString(21388), new object[] { value, global::StringResources.GetString(21399), 0 }));
            }
            if (headerSize != value) {
                headerSize = value;
                OnInternalSettingsChanged(UpdateType.Layout, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeHeaderSize() {
        return headerSize != -1;
    }

    private void ResetHeaderSize() {
        this.HeaderSize = -1;
    }

    [global::System.ComponentModel.Description("Specifies whether the calendar should mark the current cell by underlining the header area.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public State ShowToday {
        get {
            if (showToday != State.Unspecified)
                return showToday;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).ShowToday;
            return State.Disabled;
        }
        set {
            if (showToday != value) {
                showToday = value;
                // ShowToday and the settings after it change only appearance, so they request a
                // repaint (UpdateType.Paint) instead of a layout pass.
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeShowToday() {
        return showToday != State.Unspecified;
    }

    private void ResetShowToday() {
        this.ShowToday = State.Unspecified;
    }

    [global::System.ComponentModel.Description("The color used to paint the line that marks the current cell.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public Color TodayColor {
        get {
            // Color.Equals also compares a color's name and kind, so only Color.Empty counts as
            // unset. An explicit Color.FromArgb(0, 0, 0, 0) is therefore kept as a local value and
            // serialized.
            if (!todayColor.Equals(Color.Empty))
                return todayColor;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).TodayColor;
            // Orange is the fallback for both today colors when there is no calendar.
            return Color.Orange;
        }
        set {
            if (!todayColor.Equals(value)) {
                todayColor = value;
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeTodayColor() {
        return !todayColor.Equals(Color.Empty);
    }

    private void ResetTodayColor() {
        this.TodayColor = Color.Empty;
    }

    [global::System.ComponentModel.Description("The color used to fill the header of the current cell.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public Color TodayFillColor {
        get {
            // Uses the same Color.Empty test as TodayColor, so only Color.Empty falls back to the
            // theme.
            if (!todayFillColor.Equals(Color.Empty))
                return todayFillColor;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).TodayFillColor;
            return Color.Orange;
        }
        set {
            if (!todayFillColor.Equals(value)) {
                todayFillColor = value;
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeTodayFillColor() {
        return !todayFillColor.Equals(Color.Empty);
    }

    private void ResetTodayFillColor() {
        this.TodayFillColor = Color.Empty;
    }

    [global::System.ComponentModel.Description("The string used to format and display dates and times in the calendar.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public string GeneralFormat {
        get {
            // With no local pattern and no calendar, the pattern comes from a string resource.
            if (generalFormat != null)
                return generalFormat;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).GeneralFormat;
            return global::StringResources.GetString(21436);
        }
        set {
            // A non-null format is first tried on the current time. A pattern DateTime.ToString
            // cannot use makes its exception leave the setter before the field changes. Null skips
            // the check and restores the theme fallback.
            if (value != null) {
                try { System.DateTime.Now.ToString(value); }
                catch (Exception) { throw; }
            }
            if (generalFormat != value) {
                generalFormat = value;
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeGeneralFormat() {
        return generalFormat != null;
    }

    private void ResetGeneralFormat() {
        this.GeneralFormat = null;
    }

    [global::System.ComponentModel.Description("The string used to format and display the first day of each month in the calendar.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public string FirstDayOfMonthFormat {
        get {
            if (firstDayOfMonthFormat != null)
                return firstDayOfMonthFormat;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).FirstDayOfMonthFormat;
            return global::StringResources.GetString(21433);
        }
        set {
            // Validated in the same way as GeneralFormat before any assignment.
            if (value != null) {
                try { System.DateTime.Now.ToString(value); }
                catch (Exception) { throw; }
            }
            if (firstDayOfMonthFormat != value) {
                firstDayOfMonthFormat = value;
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeFirstDayOfMonthFormat() {
        return firstDayOfMonthFormat != null;
    }

    private void ResetFirstDayOfMonthFormat() {
        this.FirstDayOfMonthFormat = null;
    }

    [global::System.ComponentModel.Description("The string used to format and display the first day of each year in the calendar.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public string FirstDayOfYearFormat {
        get {
            if (firstDayOfYearFormat != null)
                return firstDayOfYearFormat;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).FirstDayOfYearFormat;
            return global::StringResources.GetString(21335);
        }
        set {
            // Validated in the same way as GeneralFormat before any assignment.
            if (value != null) {
                try { System.DateTime.Now.ToString(value); }
                catch (Exception) { throw; }
            }
            if (firstDayOfYearFormat != value) {
                firstDayOfYearFormat = value;
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeFirstDayOfYearFormat() {
        return firstDayOfYearFormat != null;
    }

    private void ResetFirstDayOfYearFormat() {
        this.FirstDayOfYearFormat = null;
    }

    [global::System.ComponentModel.Description("Specifies whether to rotate header text when the header position is set to Left or Right.")]
    [global::System.ComponentModel.RefreshProperties(RefreshProperties.Repaint)]
    public State RotateHeader {
        get {
            // The fallback chain ends at Disabled when there is no calendar.
            if (rotateHeader != State.Unspecified)
                return rotateHeader;
            if (Calendar != null)
                return Calendar.GetEffectiveTheme().GetCellSettings(cellType).RotateHeader;
            return State.Disabled;
        }
        set {
            if (rotateHeader != value) {
                rotateHeader = value;
                OnInternalSettingsChanged(UpdateType.Paint, CellTypeFlags.AllDayArea);
            }
        }
    }

    private bool ShouldSerializeRotateHeader() {
        return rotateHeader != State.Unspecified;
    }

    private void ResetRotateHeader() {
        this.RotateHeader = State.Unspecified;
    }

    /// <summary>
    /// Cell settings report Orientation.Unspecified as their layout.
    /// </summary>
    internal override Orientation Layout {
        get { return Orientation.Unspecified; }
    }

    /// <summary>
    /// The snap offset is zero for every date, modifier, bounds and direction.
    /// </summary>
    internal override System.TimeSpan GetSnapOffset(System.DateTime date, Keys modif, bool preserveTime, Rectangle bounds, RightToLeft rightToLeft) {
        return TimeSpan.Zero;
    }
}

}
