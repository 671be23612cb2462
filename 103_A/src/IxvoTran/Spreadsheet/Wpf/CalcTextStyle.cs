/*
 * Copies nine text formatting settings (font name, size, bold, italic, underline, strikeout,
 * superscript, subscript and brush) out of a Run, and can write them back onto a Run. Equals and
 * GetHashCode compare the same nine settings, so two styles with matching settings are equal and
 * hash alike. The constructor that takes a Run and ApplyTo are mirror images: a style taken from
 * one run and applied to another gives the second run the first run's settings.
 */
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class CalcTextStyle
    {
        #region Constructors

        public CalcTextStyle()
        { 
        }

        /// <summary>
        /// Takes a snapshot of the run's settings at construction time; later changes to the run do
        /// not reach this style.
        /// </summary>
        public CalcTextStyle(Run run)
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

        #endregion

        #region Methods

        /// <summary>
        /// Writes every setting, null ones included, so a null field here assigns null to the
        /// matching run property rather than leaving the run's value alone.
        /// </summary>
        public void ApplyTo(Run run)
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

        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for any object that is not a
            // CalcTextStyle, and both cases return false.
            var y = obj as CalcTextStyle;
            if (y == null)
                return false;

            // For the nullable settings, null equals only null, so an unset FontBold differs from
            // false. Brush uses reference equality, so two separate brushes of the same color are
            // not equal.
            return FontName == y.FontName
                && FontSize == y.FontSize
                && FontBold == y.FontBold
                && FontItalic == y.FontItalic
                && FontUnderlined == y.FontUnderlined
                && FontStrikeout == y.FontStrikeout
                && Superscript == y.Superscript
                && Subscript == y.Subscript
                && Brush == y.Brush;
        }

        /// <summary>
        /// Uses the same settings as Equals, so two styles that Equals reports as equal hash the
        /// same.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply-and-add wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // Each step multiplies by 31 and adds the next hash. For example, with a null
                // FontName the first step gives 17 * 31 + 0 = 527.
                int hash = 17;
                hash = hash * 31 + (FontName != null ? FontName.GetHashCode() : 0);
                hash = hash * 31 + FontSize.GetHashCode();
                hash = hash * 31 + FontBold.GetHashCode();
                hash = hash * 31 + FontItalic.GetHashCode();
                hash = hash * 31 + FontUnderlined.GetHashCode();
                hash = hash * 31 + FontStrikeout.GetHashCode();
                hash = hash * 31 + Superscript.GetHashCode();
                hash = hash * 31 + Subscript.GetHashCode();
                hash = hash * 31 + (Brush != null ? Brush.GetHashCode() : 0);
                return hash;
            }
        }

        #endregion

        #region Properties

        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        public double? FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        public bool? FontBold
        {
            get { return fontBold; }
            set { fontBold = value; }
        }

        public bool? FontItalic
        {
            get { return fontItalic; }
            set { fontItalic = value; }
        }

        public bool? FontUnderlined
        {
            get { return fontUnderlined; }
            set { fontUnderlined = value; }
        }

        public bool? FontStrikeout
        {
            get { return fontStrikeout; }
            set { fontStrikeout = value; }
        }

        public bool? Superscript
        {
            get { return superscript; }
            set { superscript = value; }
        }

        public bool? Subscript
        {
            get { return subscript; }
            set { subscript = value; }
        }

        public Brush Brush
        {
            get { return brush; }
            set { brush = value; }
        }

        #endregion

        #region Fields

        private string fontName;
        private double? fontSize;
        private bool? fontBold;
        private bool? fontItalic;
        private bool? fontUnderlined;
        private bool? fontStrikeout;
        private bool? superscript;
        private bool? subscript;
        private Brush brush;

        #endregion
    }
}
