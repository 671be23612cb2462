/*
 * Holds row-specific style values (height, hidden state and outline level) on top of the style
 * data in TCA, with null meaning the value is not set. Each setter ignores a value equal to the
 * current one; otherwise it stores the value and passes a property key with the old and new values
 * to ZV. Copies go through the constructor that reads another IRowStyle: Clone uses it for the
 * same worksheet and SN for a given one.
 */
using IxvoTran.Spreadsheet.Wpf;

namespace A {
  internal class RowStyleData : TCA, IxvoTran.Spreadsheet.Wpf.IRowStyle, IxvoTran.Spreadsheet.Wpf.IStyle {
    /// <summary>
    /// Built with no worksheet, from TCA.BG.
    /// </summary>
    public static RowStyleData DefaultStyle = new RowStyleData((Worksheet) null, (IxvoTran.Spreadsheet.Wpf.IStyle) TCA.BG);
    private Measure height;
    private bool? isHidden;
    private int? outlineLevel;

    public RowStyleData(Worksheet worksheet)
      : base(worksheet) {
    }

    public RowStyleData(Worksheet worksheet, IxvoTran.Spreadsheet.Wpf.IStyle style)
      : base(worksheet, style) {
      if (style == null) {
        return;
      }
      // Fields are assigned directly, so copying neither raises ZV nor runs the negative height
      // check. A style that is not an IRowStyle leaves all three values unset.
      if (style is IxvoTran.Spreadsheet.Wpf.IRowStyle) {
        IxvoTran.Spreadsheet.Wpf.IRowStyle rowStyle = (IxvoTran.Spreadsheet.Wpf.IRowStyle) style;
        this.height = rowStyle.Height;
        this.isHidden = rowStyle.IsHidden;
        this.outlineLevel = rowStyle.OutlineLevel;
      }
    }

    public override object Clone() {
      return (object) new RowStyleData(this.Worksheet, (IxvoTran.Spreadsheet.Wpf.IStyle) this);
    }

    public override TCA SN(Worksheet worksheet) {
      return (TCA) new RowStyleData(worksheet, (IxvoTran.Spreadsheet.Wpf.IStyle) this);
    }

    public override bool Equals(TCA other) {
      if (!(other is RowStyleData)) {
        return false;
      }
      RowStyleData style = (RowStyleData) other;
      if (this.Height != style.Height) {
        return false;
      }
      bool? hidden = this.IsHidden;
      bool? otherHidden = style.IsHidden;
      // Nullable values match only when both are unset or both hold the same value, so unset and
      // false count as different.
      if (hidden.GetValueOrDefault() != otherHidden.GetValueOrDefault() || (hidden.HasValue != otherHidden.HasValue)) {
        return false;
      }
      int? level = this.OutlineLevel;
      int? otherLevel = style.OutlineLevel;
      if (level.GetValueOrDefault() != otherLevel.GetValueOrDefault() || (level.HasValue != otherLevel.HasValue)) {
        return false;
      }
      return base.Equals(other);
    }

    /// <summary>
    /// Returns false as soon as any row value is set; with all three unset, the result comes from
    /// the base.
    /// </summary>
    public override bool HN() {
      if (this.Height != null) {
        return false;
      }
      if (this.IsHidden.HasValue) {
        return false;
      }
      if (this.OutlineLevel.HasValue) {
        return false;
      }
      return base.HN();
    }

    /// <summary>
    /// Goes through the setters, so each value that was set raises ZV as it is cleared.
    /// </summary>
    public override void Reset() {
      base.Reset();
      this.Height = (Measure) null;
      this.IsHidden = new bool?();
      this.OutlineLevel = new int?();
    }

    /// <summary>
    /// An unset level becomes 1. Otherwise the level rises by one, for example 2 to 3, unless the
    /// new level is negative or above MCA.XA; in that case nothing changes and false is returned.
    /// </summary>
    public bool Group() {
      if (!this.outlineLevel.HasValue) {
        this.OutlineLevel = new int?(1);
      } else {
        int level = this.outlineLevel.Value + 1;
        if (level < 0 || level > MCA.XA) {
          return false;
        }
        this.OutlineLevel = new int?(level);
      }
      return true;
    }

    public bool Ungroup() {
      if (this.outlineLevel.HasValue) {
        int? level = this.outlineLevel;
        // HasValue is already true here, so this only checks for level 1. A level of 3 becomes 2,
        // while 1 clears the level to unset rather than storing 0.
        if (level.GetValueOrDefault() != 1 || !level.HasValue) {
          this.OutlineLevel = new int?(this.outlineLevel.Value - 1);
        } else {
          this.OutlineLevel = new int?();
        }
        return true;
      }
      return false;
    }

    public Measure Height {
      get {
        return this.height;
      }
      set {
        // Null is allowed and means unset. A negative Amount throws before any state changes.
        if (value != null && value.Amount < 0.0) {
          throw new System.ArgumentOutOfRangeException(ERZ.U(3008), ERZ.U(44425));
        }
        if (object.Equals((object) this.height, (object) value)) {
          return;
        }
        object oldValue = (object) this.height;
        this.height = value;
        this.ZV(ERZ.U(13196), oldValue, (object) value);
      }
    }

    public bool? IsHidden {
      get {
        return this.isHidden;
      }
      set {
        bool? current = this.isHidden;
        bool? newValue = value;
        if (current.GetValueOrDefault() == newValue.GetValueOrDefault() && (current.HasValue == newValue.HasValue)) {
          return;
        }
        object oldValue = (object) this.isHidden;
        this.isHidden = value;
        this.ZV(ERZ.U(18390), oldValue, (object) value);
      }
    }

    public int? OutlineLevel {
      get {
        return this.outlineLevel;
      }
      set {
        int? current = this.outlineLevel;
        int? newValue = value;
        if (current.GetValueOrDefault() == newValue.GetValueOrDefault() && (current.HasValue == newValue.HasValue)) {
          return;
        }
        object oldValue = (object) this.outlineLevel;
        this.outlineLevel = value;
        this.ZV(ERZ.U(18407), oldValue, (object) value);
      }
    }
  }
}
