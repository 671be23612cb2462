/*
 * Defines small helper types for a spreadsheet view. AutoFilterValue pairs a value with its
 * display text and sorts by an integer type code, then by value. CSV is a Decorator that strokes a
 * rectangle around its full size, redrawn whenever its brush, width or dash style changes. WSV
 * holds a min–max range with a style, repeat count and collapsed flag. LSV copies nine font
 * settings to and from a Run and compares them, while ASV fills the rectangle of every cell whose
 * style has a background set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// A value with its display text, sorted by type and then by value.
    /// </summary>
    internal class AutoFilterValue : IComparable<AutoFilterValue>, IEquatable<AutoFilterValue>
    {
        private Localization loc;

        public AutoFilterValue(object value, string displayValue, int type, Localization loc)
        {
            this.loc = loc;

            // A value that is not IComparable is replaced by its display text under type 2, so
            // CompareTo can always cast Value to IComparable; a null value keeps the type passed
            // in.
            if (value != null && value is IComparable == false)
            {                
                this.Value = displayValue;
                this.Type = 2;
            }
            else
            {
                this.Value = value;
                this.Type = type;
            }

            this.DisplayValue = displayValue;            
        }

        public override string ToString()
        {
            // Null display text is shown as the localized blank label instead.
            if (this.DisplayValue == null)
                return loc[LocID.TableFormVM_Blank];

            return this.DisplayValue;
        }

        public override int GetHashCode()
        {
            // The hash follows Equals: type 0 hashes only the date part, so the same day at
            // different times hashes alike; type 3 hashes the type number, so all type-3 values
            // share one hash; other types hash the display text.
            if (this.Type == 0)
                return ((DateTime)this.Value).Date.GetHashCode();
            else if (this.Type == 3)
                return this.Type.GetHashCode();
            else
                return this.DisplayValue.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            AutoFilterValue other = obj as AutoFilterValue;

            if (other == null)
                return false;

            return this.Equals(other);
        }

        public int CompareTo(AutoFilterValue other)
        {
            // Type decides first, so a type 1 value sorts before any type 2 value, whatever the
            // values are.
            if (this.Type != other.Type)
            {
                return this.Type.CompareTo(other.Type);
            }

            if (this.Value == null)
                return other.Value == null ? 0 : -1;

            return ((IComparable)this.Value).CompareTo(other.Value);
        }

        public bool Equals(AutoFilterValue other)
        {
            if (other == null)
                return false;

            if (this.Type == other.Type)
            {
                // For type 0, 3 March 09:00 and 3 March 17:30 are equal because only the date
                // parts are compared; other types compare display text.
                if (this.Type == 0) // DateTime
                    return ((DateTime)this.Value).Date == ((DateTime)other.Value).Date;
                else
                    return this.DisplayValue == other.DisplayValue;
            }

            // Values of different types are never equal, even with the same display text.
            return false;
        }

        public object Value { get; private set; }

        public string DisplayValue { get; private set; }

        public int Type { get; private set; }
    }

    internal class CSV : Decorator
    {
        public CSV()
        {
        }

        /// <summary>
        /// All three properties are registered with AffectsRender, so setting any of them causes
        /// OnRender to run again; LineSize defaults to 0 and LineStyle to solid.
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(CSV), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty LineSizeProperty = DependencyProperty.Register("LineSize", typeof(double), typeof(CSV), new FrameworkPropertyMetadata((double)0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty LineStyleProperty = DependencyProperty.Register("LineStyle", typeof(DashStyle), typeof(CSV), new FrameworkPropertyMetadata(DashStyles.Solid, FrameworkPropertyMetadataOptions.AffectsRender));

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Without an explicit brush, you have nothing to draw with.
            if (this.LineBrush == null)
                return;

            Pen pen = new Pen(this.LineBrush, this.LineSize);

            // A null LineStyle leaves the pen's default solid dash style.
            if (this.LineStyle != null)
                pen.DashStyle = this.LineStyle;

            // Freezing makes the pen unmodifiable, so WPF need not watch it for changes while it
            // is used in the drawing.
            pen.Freeze();

            // The rectangle spans the element's actual size from its own origin; the stroke is
            // centered on that edge, so half the line width falls outside the bounds.
            Rect bounds = new Rect(0, 0, this.ActualWidth, this.ActualHeight);

            drawingContext.DrawRectangle(null, pen, bounds);
        }

        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        public double LineSize
        {
            get { return (double)GetValue(LineSizeProperty); }
            set { SetValue(LineSizeProperty, value); }
        }

        public DashStyle LineStyle
        {
            get { return (DashStyle)GetValue(LineStyleProperty); }
            set { SetValue(LineStyleProperty, value); }
        }
    }

    internal class WSV
    {
        public WSV()
        {
        }

        public override string ToString()
        {
            // For Min 2 and Max 5 this gives "2 - 5".
            return string.Format("{0} - {1}", this.Min, this.Max);
        }

        public int Min { get; set; }

        public int Max { get; set; }

        public IStyle Style { get; set; }

        public int Repeat { get; set; }

        public bool IsCollapsed { get; set; }
    }

    /// <summary>
    /// Font settings of a text run that can be copied to and from a Run and compared with each other.
    /// </summary>
    internal class LSV
    {
        public LSV()
        {
        }

        public LSV(Run run)
        {
            // Takes the same nine settings that SetValues writes back, so copying from a run and
            // then calling SetValues on another run gives both the same font settings.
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

        public void SetValues(Run run)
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
            if (!(obj is LSV sv))
                return false;

            bool fontsEqual = (this.FontName == sv.FontName && this.FontSize == sv.FontSize && this.FontBold == sv.FontBold && this.FontItalic == sv.FontItalic && this.FontUnderlined == sv.FontUnderlined && this.FontStrikeout == sv.FontStrikeout && this.Superscript == sv.Superscript && this.Subscript == sv.Subscript);
            // Brush is compared with ==, which for brushes means the same object; two separate
            // brushes with the same color make the settings unequal.
            return (fontsEqual && this.Brush == sv.Brush);
        }

        public override int GetHashCode()
        {
            // The hash uses the same settings as Equals, so two LSV objects that are Equal hash
            // the same in a dictionary or set.
            unchecked
            {
                // The usual 17/31 scheme; a null FontName or Brush adds 0, as does each null
                // nullable, so with every setting null the result is 17 multiplied by 31 nine
                // times, wrapping around in the unchecked block.
                int hash = 17;
                hash = hash * 31 + (this.FontName != null ? this.FontName.GetHashCode() : 0);
                hash = hash * 31 + this.FontSize.GetHashCode();
                hash = hash * 31 + this.FontBold.GetHashCode();
                hash = hash * 31 + this.FontItalic.GetHashCode();
                hash = hash * 31 + this.FontUnderlined.GetHashCode();
                hash = hash * 31 + this.FontStrikeout.GetHashCode();
                hash = hash * 31 + this.Superscript.GetHashCode();
                hash = hash * 31 + this.Subscript.GetHashCode();
                hash = hash * 31 + (this.Brush != null ? this.Brush.GetHashCode() : 0);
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

    /// <summary>
    /// Draws the backgrounds of cells that have one set.
    /// </summary>
    internal class ASV : NJV
    {
        public ASV()
        {            
        }

        public void DrawCellBackgrounds(VDV view, double offsetX, double offsetY, RQV layout)
        {
            DrawingContext dc = this.TQ();            

            // Every cell of every array in CellInfo is visited; cells without a background are
            // skipped.
            foreach (IQV[] cells in layout.CellInfo.Values)
            {
                foreach (IQV cell in cells)
                {
                    if (cell.Style.IsBackgroundSet)
                    {
                        // A frozen copy of the style's brush is drawn, so later changes to the
                        // style's brush do not alter this drawing.
                        Brush bg = cell.Style.Background.GetAsFrozen() as Brush;                        

                        // A null pen draws only the fill, with no outline.
                        dc.DrawRectangle(bg, null, cell.Rect);
                    }
                }
            }

            // The context is closed once, after all cells, so every background rectangle goes into
            // the same drawing.
            dc.Close();
        }
    }
}
