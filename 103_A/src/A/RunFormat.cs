/*
 * Captures the nine formatting values of a spreadsheet Run into a standalone object. The object
 * can be compared, hashed and written back onto another Run with ApplyTo. Equals and GetHashCode
 * use the same nine properties, so equal formats hash alike and can serve as dictionary keys or be
 * deduplicated.
 */
using System.Windows;
using System.Windows.Media;

namespace A
{
    internal class RunFormat
    {
        public RunFormat()
        {

        }
        /// <summary>
        /// Reads each of the nine values from the run; ApplyTo writes the same nine back in the
        /// same order, so both must change together when a property is added.
        /// </summary>
        public RunFormat(IxvoTran.Spreadsheet.Wpf.Run run)
        {
            FontName = run.FontName;
            FontSize = run.FontSize;
            FontBold = run.FontBold;
            FontItalic = run.FontItalic;
            FontUnderlined = run.FontUnderlined;
            FontStrikeout = run.FontStrikeout;
            Superscript = run.Superscript;
            Subscript = run.Subscript;
            Brush = run.Brush;
        }
        /// <summary>
        /// Overwrites every listed run property, including with null values held here, so a format
        /// read from one run reproduces it exactly on another.
        /// </summary>
        public void ApplyTo(IxvoTran.Spreadsheet.Wpf.Run run)
        {
            run.FontName = FontName;
            run.FontSize = FontSize;
            run.FontBold = FontBold;
            run.FontItalic = FontItalic;
            run.FontUnderlined = FontUnderlined;
            run.FontStrikeout = FontStrikeout;
            run.Superscript = Superscript;
            run.Subscript = Subscript;
            run.Brush = Brush;
        }

        /// <summary>
        /// Nullable members compare equal when both are null. Brush uses ==, which for WPF brushes
        /// is reference equality, so two separate brushes of the same colour make the formats
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is RunFormat other))
                return false;
            return FontName == other.FontName && FontSize == other.FontSize && FontBold == other.FontBold &&
               FontItalic == other.FontItalic && FontUnderlined == other.FontUnderlined &&
               FontStrikeout == other.FontStrikeout && Superscript == other.Superscript && Subscript == other.Subscript &&
               Brush == other.Brush;
        }

        public override int GetHashCode()
        {
            // unchecked lets hash * 31 wrap on overflow instead of throwing in a checked build. A
            // null FontName or Brush adds 0, and a null nullable value hashes to 0.
            unchecked
            {
                int hash = FontName?.GetHashCode() ?? 0;
                hash = hash * 31 + FontSize.GetHashCode();
                hash = hash * 31 + FontBold.GetHashCode();
                hash = hash * 31 + FontItalic.GetHashCode();
                hash = hash * 31 + FontUnderlined.GetHashCode();
                hash = hash * 31 + FontStrikeout.GetHashCode();
                hash = hash * 31 + Superscript.GetHashCode();
                hash = hash * 31 + Subscript.GetHashCode();
                hash = hash * 31 + (Brush?.GetHashCode() ?? 0);
                return hash;
            }
        }

        public string FontName { get; set; }
        public double? FontSize { get; set; }
        public bool? FontBold { get; set; }
        public bool? FontItalic { get; set; }
        public bool? FontUnderlined { get; set; }
        public bool? FontStrikeout { get; set; }
        public bool? Superscript { get; set; }
        public bool? Subscript { get; set; }
        public Brush Brush { get; set; }
    }
}
