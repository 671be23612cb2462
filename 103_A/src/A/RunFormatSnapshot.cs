/*
 * Captures nine formatting properties of a Run as a value: font name, size, bold, italic,
 * underline, strikeout, superscript, subscript and brush. The Run constructor reads each property
 * out, and FF writes each one back. Calling FF on a run with a snapshot taken from another run
 * copies that run's formatting across. A null in a nullable property counts as its own state,
 * distinct from false or zero, in both Equals and GetHashCode, so equal snapshots always hash
 * alike.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Windows.Media;

namespace A
{
    internal class RunFormatSnapshot
    {
        private string fontName;
        private double? fontSize;
        private bool? fontBold;
        private bool? fontItalic;
        private bool? fontUnderlined;
        private bool? fontStrikeout;
        private bool? superscript;
        private bool? subscript;
        private System.Windows.Media.Brush brush;

        /// <summary>
        /// A blank snapshot has every property null. Applying it with FF passes nulls to each of
        /// the run's nine setters.
        /// </summary>
        public RunFormatSnapshot()
        {
        }

        public RunFormatSnapshot(Run run)
        {
            this.FontName = run.FontName;
            this.FontSize = run.FontSize;
            this.FontBold = run.FontBold;
            this.FontItalic = run.FontItalic;
            this.FontUnderlined = run.FontUnderlined;
            this.FontStrikeout = run.FontStrikeout;
            this.Superscript = run.Superscript;
            this.Subscript = run.Subscript;
            this.Brush = run.Brush;
        }

        /// <summary>
        /// All nine properties are assigned, nulls included. Nothing is skipped when the snapshot
        /// leaves a property unset.
        /// </summary>
        public void FF(Run run)
        {
            run.FontName = this.FontName;
            run.FontSize = this.FontSize;
            run.FontBold = this.FontBold;
            run.FontItalic = this.FontItalic;
            run.FontUnderlined = this.FontUnderlined;
            run.FontStrikeout = this.FontStrikeout;
            run.Superscript = this.Superscript;
            run.Subscript = this.Subscript;
            run.Brush = this.Brush;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is RunFormatSnapshot))
                return false;
            RunFormatSnapshot sqf = (RunFormatSnapshot)obj;
            // Each nullable pair must match in value and in HasValue. Comparing GetValueOrDefault
            // alone would treat null and false, or null and 0.0, as equal. FontName uses string
            // equality. Brush uses reference equality, because Brush does not overload ==, so two
            // separate brushes of the same color are not equal.
            if ((this.FontName == sqf.FontName && this.FontSize.GetValueOrDefault() == sqf.FontSize.GetValueOrDefault() && this.FontSize.HasValue == sqf.FontSize.HasValue && this.FontBold.GetValueOrDefault() == sqf.FontBold.GetValueOrDefault() && this.FontBold.HasValue == sqf.FontBold.HasValue && this.FontItalic.GetValueOrDefault() == sqf.FontItalic.GetValueOrDefault() && this.FontItalic.HasValue == sqf.FontItalic.HasValue && this.FontUnderlined.GetValueOrDefault() == sqf.FontUnderlined.GetValueOrDefault() && this.FontUnderlined.HasValue == sqf.FontUnderlined.HasValue && this.FontStrikeout.GetValueOrDefault() == sqf.FontStrikeout.GetValueOrDefault() && this.FontStrikeout.HasValue == sqf.FontStrikeout.HasValue && this.Superscript.GetValueOrDefault() == sqf.Superscript.GetValueOrDefault() && this.Superscript.HasValue == sqf.Superscript.HasValue && this.Subscript.GetValueOrDefault() == sqf.Subscript.GetValueOrDefault() && (this.Subscript.HasValue == sqf.Subscript.HasValue && this.Brush == sqf.Brush)))
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Fields are combined by multiplying by 31 in the same order as Equals, and
                // unchecked lets overflow wrap. A null nullable hashes to 0, so an all-null
                // snapshot hashes to 0.
                int hash = this.FontName != null ? this.FontName.GetHashCode() : 0;
                hash = hash * 31 + this.FontSize.GetHashCode();
                hash = hash * 31 + this.FontBold.GetHashCode();
                hash = hash * 31 + this.FontItalic.GetHashCode();
                hash = hash * 31 + this.FontUnderlined.GetHashCode();
                hash = hash * 31 + this.FontStrikeout.GetHashCode();
                hash = hash * 31 + this.Superscript.GetHashCode();
                hash = hash * 31 + this.Subscript.GetHashCode();
                // RuntimeHelpers.GetHashCode gives the identity hash, which fits the reference
                // comparison of Brush in Equals.
                hash = hash * 31 + (this.Brush != null ? System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this.Brush) : 0);
                return hash;
            }
        }

        public string FontName
        {
            get
            {
                return this.fontName;
            }
            set
            {
                this.fontName = value;
            }
        }

        public double? FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
            }
        }

        public bool? FontBold
        {
            get
            {
                return this.fontBold;
            }
            set
            {
                this.fontBold = value;
            }
        }

        public bool? FontItalic
        {
            get
            {
                return this.fontItalic;
            }
            set
            {
                this.fontItalic = value;
            }
        }

        public bool? FontUnderlined
        {
            get
            {
                return this.fontUnderlined;
            }
            set
            {
                this.fontUnderlined = value;
            }
        }

        public bool? FontStrikeout
        {
            get
            {
                return this.fontStrikeout;
            }
            set
            {
                this.fontStrikeout = value;
            }
        }

        public bool? Superscript
        {
            get
            {
                return this.superscript;
            }
            set
            {
                this.superscript = value;
            }
        }

        public bool? Subscript
        {
            get
            {
                return this.subscript;
            }
            set
            {
                this.subscript = value;
            }
        }

        public System.Windows.Media.Brush Brush
        {
            get
            {
                return this.brush;
            }
            set
            {
                this.brush = value;
            }
        }
    }
}
