/*
 * Lets the user pick hidden worksheets of a workbook and make them visible again, and supplies
 * static helpers for the formatting dialogs. The dialog lists every worksheet whose Visible is
 * false. When the form closes, OnClosing copies the list box selection into a private list. Apply,
 * called afterwards, sets each remembered sheet visible inside workbook change operations.
 * FormatHelpers is stateless: it turns enum names into readable text, maps CheckState to and from
 * nullable booleans, copies and compares style properties, picks known colours, parses measures
 * and builds FontStyle flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.WinForms
{
    /// <summary>
    /// Form used to display and manage worksheet hiding.
    /// </summary>
    public class UnhideSheetsForm : Form
    {
        /// <summary>
        /// Kept so that Apply can open composite and change operations on the same workbook the
        /// sheets came from.
        /// </summary>
        private Workbook ParentWorkbook;
        /// <summary>
        /// Empty until the form closes; OnClosing fills it and Apply only reads it, so Apply does
        /// nothing before the form has closed.
        /// </summary>
        private List<Worksheet> Selected;

        /// <summary>
        /// Initializes a new <see cref="UnhideSheetsForm"/> and populates it with all hidden sheets of the specified <see cref="Workbook"/>.
        /// </summary>
        /// <param name="parentWorkbook">A <see cref="Workbook"/> whose hidden worksheets are to be displayed.</param>
        public UnhideSheetsForm(Workbook parentWorkbook)
        {
            InitializeComponent();
            // Localize runs after InitializeComponent, so the controls it adjusts already exist.
            parentWorkbook.Localization.Localize(this);
            ParentWorkbook = parentWorkbook;
            // Only sheets with Visible set to false are offered; the list box shows each sheet's
            // Name through DisplayMember.
            var sheets = parentWorkbook.Worksheets.Where(e => !e.Visible).ToList();
            Selected = new List<Worksheet>();

            foreach (var sheet in sheets)
            {
                UnhideItems.Items.Add(sheet);
            }
        }

        /// <summary>
        /// Remembers the selected <see cref="Worksheet"/> objects.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Runs on every close, whether by OK, Cancel or the window frame, so the selection is
            // recorded even when the dialog is cancelled.
            foreach (Worksheet selected in this.UnhideItems.SelectedItems)
            {
                Selected.Add(selected);
            }
        }

        /// <summary>
        /// Applies the changes to the selected worksheets.
        /// </summary>
        public void Apply()
        {
            // With nothing selected, no composite operation is started at all.
            if (Selected.Count > 0)
            {
                // apply changes, workbook initiated
                using (ParentWorkbook.StartCompositeOperation())
                {
                    foreach (var sheet in Selected)
                    {
                        // Each sheet's change gets its own operation nested inside the single
                        // composite one, and each is disposed before the next sheet starts.
                        using (ParentWorkbook.StartChangeOperation(sheet))
                        {
                            sheet.Visible = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and the null check in
        /// Dispose skips it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Initializes the form and its controls. This method is required for WinForms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.UnhideItems = new ListBox();
            this.UnhideOk = new Button();
            this.UnhideCancel = new Button();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // UnhideItems
            // 
            this.UnhideItems.DisplayMember = "Name";
            this.UnhideItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UnhideItems.FormattingEnabled = true;
            this.UnhideItems.HorizontalScrollbar = true;
            this.UnhideItems.Location = new System.Drawing.Point(13, 13);
            this.UnhideItems.Name = "UnhideItems";
            this.UnhideItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.UnhideItems.Size = new System.Drawing.Size(199, 108);
            this.UnhideItems.TabIndex = 0;
            // 
            // UnhideOk
            // 
            this.UnhideOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.UnhideOk.Location = new System.Drawing.Point(6, 12);
            this.UnhideOk.Name = "UnhideOk";
            this.UnhideOk.Size = new System.Drawing.Size(75, 23);
            this.UnhideOk.TabIndex = 2;
            this.UnhideOk.Text = "OK";
            this.UnhideOk.UseVisualStyleBackColor = true;
            // 
            // UnhideCancel
            // 
            this.UnhideCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UnhideCancel.Location = new System.Drawing.Point(6, 41);
            this.UnhideCancel.Name = "UnhideCancel";
            this.UnhideCancel.Size = new System.Drawing.Size(75, 23);
            this.UnhideCancel.TabIndex = 3;
            this.UnhideCancel.Text = "Cancel";
            this.UnhideCancel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.UnhideCancel);
            this.panel1.Controls.Add(this.UnhideOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(212, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(88, 134);
            this.panel1.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.UnhideItems);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(13, 13, 0, 13);
            this.panel2.Size = new System.Drawing.Size(212, 134);
            this.panel2.TabIndex = 5;
            // 
            // UnhideSheetsForm
            // 
            this.AcceptButton = this.UnhideOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.UnhideCancel;
            this.ClientSize = new System.Drawing.Size(300, 134);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "UnhideSheetsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unhide sheets";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        /// <summary>
        /// MultiExtended selection lets the user pick several sheets with Shift and Ctrl.
        /// </summary>
        private ListBox UnhideItems;
        /// <summary>
        /// Its DialogResult is OK, and it is also the form's AcceptButton, so Enter closes the
        /// dialog with OK.
        /// </summary>
        private Button UnhideOk;
        private Button UnhideCancel;
        private Panel panel1;
        private Panel panel2;
        #endregion
    }
}

internal static class FormatHelpers
{
    /// <summary>
    /// Builds a short phrase starting with "is" and the type name. For a Cell type with operator
    /// Between, First "1" and an empty Second, the result is "is Cell between 1 and value". Types
    /// other than Cell and Formula give only the "is" prefix, with a trailing space.
    /// </summary>
    public static string DescribeConditionalFormat(IConditionalFormat cf)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendFormat("is {0} ", cf.Type.EnumToText());
        if (cf.Type == ConditionalFormatType.Cell)
        {
            switch (cf.Operator)
            {
                case ComparisonOperator.Between:
                case ComparisonOperator.NotBetween:
                    // A null or empty bound is shown as the word "value".
                    sb.AppendFormat("{0} {1} and {2}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.First) ? "value" : cf.First, string.IsNullOrEmpty(cf.Second) ? "value" : cf.Second);
                    break;
                case ComparisonOperator.EqualTo:
                case ComparisonOperator.GreaterThan:
                    sb.AppendFormat("{0} {1}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.First) ? "value" : cf.First);
                    break;
                case ComparisonOperator.NotEqualTo:
                case ComparisonOperator.LessThan:
                    sb.AppendFormat("{0} {1}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.First) ? "value" : cf.First);
                    break;
                case ComparisonOperator.GreaterThanOrEqual:
                    sb.AppendFormat("{0} {1}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.First) ? "value" : cf.First);
                    break;
                case ComparisonOperator.LessThanOrEqual:
                    sb.AppendFormat("{0} {1}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.First) ? "value" : cf.First);
                    break;
                case ComparisonOperator.DateBefore:
                    // The date operators read Second instead of First.
                    sb.AppendFormat("{0} {1}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.Second) ? "value" : cf.Second);
                    break;
                case ComparisonOperator.DateAfter:
                    sb.AppendFormat("{0} {1}", cf.Operator.EnumToText().ToLowerInvariant(), string.IsNullOrEmpty(cf.Second) ? "value" : cf.Second);
                    break;
                // Any other operator adds nothing after the type prefix.
                default:
                    break;
            }
        }
        else if (cf.Type == ConditionalFormatType.Formula)
        {
            sb.AppendFormat("{0}", string.IsNullOrEmpty(cf.First) ? "value" : cf.First);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Checked gives true and Indeterminate gives null; every other state, including Unchecked,
    /// gives false.
    /// </summary>
    public static bool? ToNullableBool(this CheckState cs)
    {
        if (cs == CheckState.Checked)
            return true;

        if (cs == CheckState.Indeterminate)
        {
            return null;
        }

        return false;
    }

    /// <summary>
    /// Inverse of ToNullableBool: null gives Indeterminate, false gives Unchecked and true gives
    /// Checked.
    /// </summary>
    public static CheckState ToCheckState(this bool? b)
    {
        if (b == null)
            return CheckState.Indeterminate;

        if (b == false)
            return CheckState.Unchecked;

        return CheckState.Checked;
    }

    /// <summary>
    /// Uses the enum member's name as text, so GreaterThanOrEqual becomes "Greater than or equal".
    /// </summary>
    public static string EnumToText(this Enum e)
    {
        string result = e.ToString();
        return result.ToTitleText();
    }

    /// <summary>
    /// Null or empty input is returned as is.
    /// </summary>
    public static string ToTitleText(this string e)
    {
        if (string.IsNullOrEmpty(e))
            return e;

        // The first character is upper-cased; every later letter is lower-cased.
        StringBuilder sb = new StringBuilder(e[0].ToString().ToUpperInvariant());
        for (int i = 1; i < e.Length; i++)
        {
            char first = e[i];
            // A space goes before each upper-case letter, which splits a PascalCase name into
            // words.
            if (char.IsUpper(first))
                sb.Append(" ");

            // A run of digits is preceded by one space and copied whole by the inner loop, so
            // "Top10" becomes "Top 10" and not "Top 1 0".
            if (char.IsDigit(first))
            {
                sb.Append(" ");
                while (true)
                {
                    sb.Append(first.ToString().ToLowerInvariant());
                    if (e.Length > i + 1 && char.IsDigit(e[i + 1]))
                    {
                        // Advancing i here means the outer loop resumes after the last digit of
                        // the run.
                        i++;
                        first = e[i];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                sb.Append(first.ToString().ToLowerInvariant());
            }
        }

        // Trim removes any spaces at the ends of the result.
        return sb.ToString().Trim();
    }

    /// <summary>
    /// Walks the writable properties declared on IStyle and writes the source value into dest only
    /// where the two differ, so unchanged properties are never set.
    /// </summary>
    public static void CopyStyleTo(IStyle source, IStyle dest)
    {
        foreach (var prop in typeof(IStyle).GetProperties())
        {
            if (prop.CanWrite)
            {
                // Here sv holds the destination value and dv holds the source value.
                var sv = prop.GetValue(dest, null);
                var dv = prop.GetValue(source, null);

                // Equality is checked with Equals on the destination value, and two nulls count as
                // equal.
                if (!((sv == null && dv == null) ||
                    (sv != null && sv.Equals(dv))))
                {
                    prop.SetValue(dest, dv, null);
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the side's colour, size and dash style all match the fixed values
    /// below: a size of 1 for the four edges and 0 for the diagonals. It returns true for any other
    /// combination and for any flag not listed.
    /// </summary>
    public static bool HasDefaultBorder(BorderFlag side, IStyle style)
    {
        switch (side)
        {
            case BorderFlag.Left:
                return !(style.BorderLeftColor == Color.FromArgb(0xFF, 0xd0, 0xd7, 0xe5) &&
                       new Measure(1).Equals(style.BorderLeftSize) &&
                       style.BorderLeftStyle == System.Drawing.Drawing2D.DashStyle.Solid);
            case BorderFlag.Top:
                return !(style.BorderTopColor == Color.FromArgb(0xFF, 0xd0, 0xd7, 0xe5) &&
                       new Measure(1).Equals(style.BorderTopSize) &&
                       style.BorderTopStyle == System.Drawing.Drawing2D.DashStyle.Solid);
            case BorderFlag.Right:
                return !(style.BorderRightColor == Color.FromArgb(0xFF, 0xd0, 0xd7, 0xe5) &&
                       new Measure(1).Equals(style.BorderRightSize) &&
                       style.BorderRightStyle == System.Drawing.Drawing2D.DashStyle.Solid);
            case BorderFlag.Bottom:
                return !(style.BorderBottomColor == Color.FromArgb(0xFF, 0xd0, 0xd7, 0xe5) &&
                       new Measure(1).Equals(style.BorderBottomSize) &&
                       style.BorderBottomStyle == System.Drawing.Drawing2D.DashStyle.Solid);
            case BorderFlag.DiagonalDown:
                return !(style.PrimaryDiagonalColor == Color.FromArgb(0xFF, 0xd0, 0xd7, 0xe5) &&
                       new Measure(0).Equals(style.PrimaryDiagonalSize) &&
                       style.PrimaryDiagonalStyle == System.Drawing.Drawing2D.DashStyle.Solid);
            case BorderFlag.DiagonalUp:
                return !(style.SecondaryDiagonalColor == Color.FromArgb(0xFF, 0xd0, 0xd7, 0xe5) &&
                       new Measure(0).Equals(style.SecondaryDiagonalSize) &&
                       style.SecondaryDiagonalStyle == System.Drawing.Drawing2D.DashStyle.Solid);
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Despite the name, only an exact ARGB match among the KnownColor values is accepted; if none
    /// is found the input colour comes back unchanged.
    /// </summary>
    public static Color NearestKnownColor(Color color)
    {
        if (color.IsKnownColor)
            return color;

        // Among the matches, system colours sort first, because the key !IsSystemColor is false
        // for them; ties are then broken by name.
        var change = Enum
            .GetValues(typeof(KnownColor))
            .OfType<KnownColor>()
            .Select(known => Color.FromKnownColor(known))
            .Where(c => !c.IsEmpty &&
                        color.A == c.A &&
                        color.R == c.R &&
                        color.G == c.G &&
                        color.B == c.B)
            .OrderBy(c => !c.IsKnownColor)
            .ThenBy(c => !c.IsNamedColor)
            .ThenBy(c => !c.IsSystemColor)
            .ThenBy(c => c.Name);

        // Count enumerates the query once and First enumerates it again.
        if (change.Count() > 0)
            return change.First();

        return color;
    }

    /// <summary>
    /// Returns one colour for a solid brush and two for hatch and path gradient brushes, always
    /// foreground or centre first. A linear gradient gives one colour per entry. Texture brushes
    /// and any other brush type give an empty array.
    /// </summary>
    public static Color[] GetBrushColors(IxvoTran.Drawing.Brush b)
    {
        if (b is IxvoTran.Drawing.SolidBrush)
            return new[] { FormatHelpers.NearestKnownColor((b as IxvoTran.Drawing.SolidBrush).Color) };
        if (b is IxvoTran.Drawing.HatchBrush)
            return new[] { NearestKnownColor((b as IxvoTran.Drawing.HatchBrush).ForegroundColor), NearestKnownColor((b as IxvoTran.Drawing.HatchBrush).BackgroundColor) };
        if (b is IxvoTran.Drawing.TextureBrush)
            return new Color[0];
        if (b is IxvoTran.Drawing.LinearGradientBrush)
        {
            Color[] ret = new Color[(b as IxvoTran.Drawing.LinearGradientBrush).LinearColors.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = NearestKnownColor((b as IxvoTran.Drawing.LinearGradientBrush).LinearColors[i]);
            }
            return ret;
        }
        if (b is IxvoTran.Drawing.PathGradientBrush)
            return new[] { NearestKnownColor((b as IxvoTran.Drawing.PathGradientBrush).CenterColor), NearestKnownColor((b as IxvoTran.Drawing.PathGradientBrush).SurroundingColor) };

        return new Color[0];
    }

    /// <summary>
    /// Converts a string measure to a <see cref="Measure"/>
    /// </summary>
    /// <param name="s">The string to convert.</param>
    /// <param name="fallback">An optional fallback measure to use if the string passed cannot be converted.</param>
    /// <returns>The converted measue or null.</returns>
    public static Measure ParseMeasure(string s, Measure fallback)
    {
        // emptyAllowed is false, so a string that cannot be parsed falls back to the fallback
        // measure.
        return ParseMeasureOrDefault(s, fallback, false);
    }

    /// <summary>
    /// Converts a string measure to a <see cref="Measure"/>
    /// </summary>
    /// <param name="s">The string to convert.</param>
    /// <param name="fallback">An optional fallback measure to use if the string passed cannot be converted.</param>
    /// <param name="emptyAllowed">Defined whether an empty string is allowed value.</param>
    /// <returns>The converted measue or null.</returns>
    public static Measure ParseMeasureOrDefault(string s, Measure fallback, bool emptyAllowed)
    {
        try
        {
            // A null or empty string always gives null, whatever emptyAllowed says.
            if (string.IsNullOrEmpty(s))
                return null;
            // A plain number takes the fallback's unit; for example "12" with a fallback in some
            // unit gives 12 in that unit. double.TryParse uses the current culture here.
            if (double.TryParse(s, out var d) && fallback != null)
                return new Measure(d, fallback.Unit);
            // Any other string is handed to the Measure constructor, and any exception it throws
            // is caught below.
            return new Measure(s);
        }
        catch
        {
            // On failure, emptyAllowed chooses null, otherwise the fallback is returned, which may
            // itself be null.
            return emptyAllowed ? null : fallback;
        }
    }

    /// <summary>
    /// Flags are only ever added to the fallback: a null or false argument leaves the fallback's
    /// bits unchanged and never clears them.
    /// </summary>
    public static System.Drawing.FontStyle CombineFontStyle(bool? bold, bool? italic, bool? overline, bool? strikeout, FontStyle fallback)
    {
        FontStyle returnStyle = fallback;

        if (bold == true)
            returnStyle = returnStyle | FontStyle.Bold;
        if (italic == true)
            returnStyle = returnStyle | FontStyle.Italic;
        // The overline argument sets FontStyle.Underline.
        if (overline == true)
            returnStyle = returnStyle | FontStyle.Underline;
        if (strikeout == true)
            returnStyle = returnStyle | FontStyle.Strikeout;

        return returnStyle;
    }

    public static System.Drawing.FontStyle ToFontStyle(bool? bold, bool? italic, bool? overline, bool? strikeout)
    {
        // Starting from Regular means the result holds exactly the flags whose arguments are true.
        return CombineFontStyle(bold, italic, overline, strikeout, FontStyle.Regular);
    }
}
