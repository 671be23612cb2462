/*
 * Holds one complete set of cell formatting values for a worksheet: background, four borders and
 * two diagonals (each with a brush, size and dash style), number format, font, alignment,
 * wrapping, indent, padding, a validation and a list of conditional formats. Each property setter
 * stores its new value only when it differs from the current one and then reports the old and new
 * value through ZV, which raises PropertyValueChanged unless XV has turned notifications off and
 * GV has not yet turned them back on. The copy constructor, Clone and SN build new instances from
 * any IStyle. Equals and GetHashCode compare a solid background by its color but most other
 * members by value or reference. HN and Reset work with the same cleared state, in which every
 * attribute is null.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace A
{
    class TCA : IStyle, IEquatable<TCA>, INotifyPropertyValueChanged, ICloneable
    {
        /// <summary>
        /// Delegate behind the PropertyValueChanged event; the custom add and remove accessors
        /// update it, and YN invokes it.
        /// </summary>
        private EventHandler<PropertyEventArgs> propertyValueChanged;
        /// <summary>
        /// Shared default style built once by the static constructor with no worksheet; every
        /// attribute in it has a concrete value, so none is left in the cleared state.
        /// </summary>
        public static TCA BG;
        private Worksheet worksheet;
        /// <summary>
        /// When true, ZV drops change notifications; the property values are still stored. XV sets
        /// this flag and GV clears it.
        /// </summary>
        private bool suppressEvents;
        private string name;
        private int id;
        private Brush background;
        private Brush borderLeftBrush;
        private Measure borderLeftSize;
        private DashStyle borderLeftStyle;
        private Brush borderTopBrush;
        private Measure borderTopSize;
        private DashStyle borderTopStyle;
        private Brush borderRightBrush;
        private Measure borderRightSize;
        private DashStyle borderRightStyle;
        private Brush borderBottomBrush;
        private Measure borderBottomSize;
        private DashStyle borderBottomStyle;
        private Brush primaryDiagonalBrush;
        private Measure primaryDiagonalSize;
        private DashStyle primaryDiagonalStyle;
        private Brush secondaryDiagonalBrush;
        private Measure secondaryDiagonalSize;
        private DashStyle secondaryDiagonalStyle;
        private string format;
        private string fontName;
        /// <summary>
        /// The nullable value fields and the reference fields use null for the cleared state that
        /// Reset writes and HN tests for.
        /// </summary>
        private double? fontSize;
        private bool? fontBold;
        private bool? fontItalic;
        private bool? fontUnderline;
        private bool? fontStrikeout;
        private Brush textBrush;
        private HorizontalAlignment? horizontalAlignment;
        private VerticalAlignment? verticalAlignment;
        private bool? wrapText;
        private Measure indent;
        private Measure paddingLeft;
        private Measure paddingTop;
        private Measure paddingRight;
        private Measure paddingBottom;
        private IValidation validation;
        /// <summary>
        /// Created in every instance constructor and never reassigned, so Equals, GetHashCode and
        /// HN can read its Count without a null check.
        /// </summary>
        private PCA conditionalFormats;
        /// <summary>
        /// Plain storage with no change notification, unlike the other settable members; it is not
        /// copied by the copy constructor.
        /// </summary>
        private int index;
        /// <summary>
        /// Fills BG. It uses the constructor that takes only a worksheet, with null, and then the
        /// property setters. No handler can be attached yet at that point, so the setters raise no
        /// event.
        /// </summary>
        static TCA()
        {
            // One border brush is shared by all four borders and both diagonals. Because brushes
            // are compared with ==, all six therefore count as equal in Equals.
            SolidColorBrush borderBrush = new SolidColorBrush(Color.FromArgb(255, 208, 215, 229));
            // Freezing makes the WPF brush unmodifiable, so it can be shared by every user of BG
            // and used across threads.
            borderBrush.Freeze();
            // The diagonals get the same brush and style as the borders but a size of 0. The
            // padding is 1.5 points on every side and the indent is 0 points.
            TCA.BG = new TCA(null)
            {
                Background = Brushes.White,
                BorderLeftBrush = borderBrush,
                BorderLeftSize = (Measure)1d,
                BorderLeftStyle = DashStyles.Solid,
                BorderTopBrush = borderBrush,
                BorderTopSize = (Measure)1d,
                BorderTopStyle = DashStyles.Solid,
                BorderRightBrush = borderBrush,
                BorderRightSize = (Measure)1d,
                BorderRightStyle = DashStyles.Solid,
                BorderBottomBrush = borderBrush,
                BorderBottomSize = (Measure)1d,
                BorderBottomStyle = DashStyles.Solid,
                PrimaryDiagonalBrush = borderBrush,
                PrimaryDiagonalSize = (Measure)0d,
                PrimaryDiagonalStyle = DashStyles.Solid,
                SecondaryDiagonalBrush = borderBrush,
                SecondaryDiagonalSize = (Measure)0d,
                SecondaryDiagonalStyle = DashStyles.Solid,
                Format = "General",
                FontName = "Arial",
                FontSize = 9,
                FontBold = false,
                FontItalic = false,
                FontUnderline = false,
                FontStrikeout = false,
                TextBrush = Brushes.Black,
                HorizontalAlignment = IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Default,
                VerticalAlignment = IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Default,
                WrapText = false,
                Indent = new Measure(0d, MeasureUnit.Point),
                PaddingLeft = new Measure(1.5, MeasureUnit.Point),
                PaddingTop = new Measure(1.5, MeasureUnit.Point),
                PaddingRight = new Measure(1.5, MeasureUnit.Point),
                PaddingBottom = new Measure(1.5, MeasureUnit.Point)
            };
        }
        /// <summary>
        /// Base constructor: binds the style to a worksheet, which may be null as it is for BG, and
        /// creates an empty conditional-format collection that receives both the worksheet and this
        /// style.
        /// </summary>
        public TCA(Worksheet worksheet)
        {
            this.worksheet = worksheet;
            // This must run before any copy logic, because the copy constructor adds the source's
            // conditional formats into this collection.
            this.conditionalFormats = new PCA(worksheet, this);
        }
        /// <summary>
        /// Copy constructor used by Clone and SN. It first chains to the base constructor, then
        /// copies each attribute of source through the setters. Name, Id and Index are not copied
        /// and keep their defaults.
        /// </summary>
        public TCA(Worksheet worksheet, IStyle source) : this(worksheet)
        {
            // A null source yields a style with every attribute in the cleared state and no
            // conditional formats.
            if (source == null)
            {
                return;
            }
            // The background alone goes through UUZ.GA before it is stored; every other brush, and
            // the other attributes, are assigned directly from source.
            this.Background = UUZ.GA(source.Background);
            this.BorderLeftBrush = source.BorderLeftBrush;
            this.BorderLeftSize = source.BorderLeftSize;
            this.BorderLeftStyle = source.BorderLeftStyle;
            this.BorderTopBrush = source.BorderTopBrush;
            this.BorderTopSize = source.BorderTopSize;
            this.BorderTopStyle = source.BorderTopStyle;
            this.BorderRightBrush = source.BorderRightBrush;
            this.BorderRightSize = source.BorderRightSize;
            this.BorderRightStyle = source.BorderRightStyle;
            this.BorderBottomBrush = source.BorderBottomBrush;
            this.BorderBottomSize = source.BorderBottomSize;
            this.BorderBottomStyle = source.BorderBottomStyle;
            this.PrimaryDiagonalBrush = source.PrimaryDiagonalBrush;
            this.PrimaryDiagonalSize = source.PrimaryDiagonalSize;
            this.PrimaryDiagonalStyle = source.PrimaryDiagonalStyle;
            this.SecondaryDiagonalBrush = source.SecondaryDiagonalBrush;
            this.SecondaryDiagonalSize = source.SecondaryDiagonalSize;
            this.SecondaryDiagonalStyle = source.SecondaryDiagonalStyle;
            this.Format = source.Format;
            this.FontName = source.FontName;
            this.FontSize = source.FontSize;
            this.FontBold = source.FontBold;
            this.FontItalic = source.FontItalic;
            this.FontUnderline = source.FontUnderline;
            this.FontStrikeout = source.FontStrikeout;
            this.TextBrush = source.TextBrush;
            this.HorizontalAlignment = source.HorizontalAlignment;
            this.VerticalAlignment = source.VerticalAlignment;
            this.WrapText = source.WrapText;
            this.Indent = source.Indent;
            this.PaddingLeft = source.PaddingLeft;
            this.PaddingTop = source.PaddingTop;
            this.PaddingRight = source.PaddingRight;
            this.PaddingBottom = source.PaddingBottom;
            // A new RUZ is built from the source validation, bound to this style and to the target
            // worksheet, rather than assigning source.Validation itself. When source has no
            // validation, the field stays null.
            if (source.Validation != null)
            {
                this.Validation = new RUZ(worksheet, this, source.Validation);
            }
            // Each source conditional format is passed to OA on this style's collection, in the
            // source's order. Equals depends on that order, since it compares the lists position
            // by position.
            foreach (IConditionalFormat conditionalFormat in source.ConditionalFormats)
            {
                this.conditionalFormats.OA(conditionalFormat);
            }
        }
        /// <summary>
        /// Copies this style into a new instance that keeps the same worksheet. As with every copy,
        /// Name, Id and Index are not carried over.
        /// </summary>
        public virtual object Clone()
        {
            return new TCA(this.worksheet, this);
        }
        /// <summary>
        /// Like Clone, but it binds the copy, its validation and its conditional-format collection
        /// to the given worksheet instead of this one.
        /// </summary>
        public virtual TCA SN(Worksheet worksheet)
        {
            return new TCA(worksheet, this);
        }
        /// <summary>
        /// Folds every attribute into one int: each step multiplies the running value by 397 and
        /// XORs in the next field's hash, with 0 for a null field. In an unchecked context the
        /// multiplication wraps on overflow. Example: with a solid background whose color hashes to
        /// h, num becomes 0*397 ^ h = h, and the next step gives h*397 ^ the left border brush
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            int num = 0;
            // A solid background contributes the hash of its Color, matching Equals, which treats
            // two solid brushes of the same color as equal. A null background leaves num at 0
            // without a multiply step.
            if (this.background is SolidColorBrush)
            {
                num = num * 397 ^ ((SolidColorBrush)this.background).Color.GetHashCode();
            }
            else if (this.background != null)
            {
                num = num * 397 ^ this.background.GetHashCode();
            }
            // The other brushes and the dash styles contribute their own GetHashCode, and Equals
            // compares them with ==.
            num = num * 397 ^ ((this.borderLeftBrush != null) ? this.borderLeftBrush.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderLeftSize != null) ? this.borderLeftSize.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderLeftStyle != null) ? this.borderLeftStyle.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderTopBrush != null) ? this.borderTopBrush.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderTopSize != null) ? this.borderTopSize.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderTopStyle != null) ? this.borderTopStyle.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderRightBrush != null) ? this.borderRightBrush.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderRightSize != null) ? this.borderRightSize.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderRightStyle != null) ? this.borderRightStyle.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderBottomBrush != null) ? this.borderBottomBrush.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderBottomSize != null) ? this.borderBottomSize.GetHashCode() : 0);
            num = num * 397 ^ ((this.borderBottomStyle != null) ? this.borderBottomStyle.GetHashCode() : 0);
            num = num * 397 ^ ((this.primaryDiagonalBrush != null) ? this.primaryDiagonalBrush.GetHashCode() : 0);
            num = num * 397 ^ ((this.primaryDiagonalSize != null) ? this.primaryDiagonalSize.GetHashCode() : 0);
            num = num * 397 ^ ((this.primaryDiagonalStyle != null) ? this.primaryDiagonalStyle.GetHashCode() : 0);
            num = num * 397 ^ ((this.secondaryDiagonalBrush != null) ? this.secondaryDiagonalBrush.GetHashCode() : 0);
            num = num * 397 ^ ((this.secondaryDiagonalSize != null) ? this.secondaryDiagonalSize.GetHashCode() : 0);
            num = num * 397 ^ ((this.secondaryDiagonalStyle != null) ? this.secondaryDiagonalStyle.GetHashCode() : 0);
            num = num * 397 ^ ((this.format != null) ? this.format.GetHashCode() : 0);
            num = num * 397 ^ ((this.fontName != null) ? this.fontName.GetHashCode() : 0);
            // The nullable fields add 0 when empty. A set value of false or 0 can also hash to 0,
            // so those cases differ only through Equals.
            num = num * 397 ^ (this.fontSize.HasValue ? this.fontSize.GetHashCode() : 0);
            num = num * 397 ^ (this.fontBold.HasValue ? this.fontBold.GetHashCode() : 0);
            num = num * 397 ^ (this.fontItalic.HasValue ? this.fontItalic.GetHashCode() : 0);
            num = num * 397 ^ (this.fontUnderline.HasValue ? this.fontUnderline.GetHashCode() : 0);
            num = num * 397 ^ (this.fontStrikeout.HasValue ? this.fontStrikeout.GetHashCode() : 0);
            num = num * 397 ^ ((this.textBrush != null) ? this.textBrush.GetHashCode() : 0);
            num = num * 397 ^ (this.horizontalAlignment.HasValue ? this.horizontalAlignment.GetHashCode() : 0);
            num = num * 397 ^ (this.verticalAlignment.HasValue ? this.verticalAlignment.GetHashCode() : 0);
            num = num * 397 ^ (this.wrapText.HasValue ? this.wrapText.GetHashCode() : 0);
            num = num * 397 ^ ((this.indent != null) ? this.indent.GetHashCode() : 0);
            num = num * 397 ^ ((this.paddingLeft != null) ? this.paddingLeft.GetHashCode() : 0);
            num = num * 397 ^ ((this.paddingTop != null) ? this.paddingTop.GetHashCode() : 0);
            num = num * 397 ^ ((this.paddingRight != null) ? this.paddingRight.GetHashCode() : 0);
            num = num * 397 ^ ((this.paddingBottom != null) ? this.paddingBottom.GetHashCode() : 0);
            num = num * 397 ^ ((this.validation != null) ? this.validation.GetHashCode() : 0);
            // The count is mixed in before the items. Lists of different lengths therefore diverge
            // even when one list is a prefix of the other.
            num = num * 397 ^ this.conditionalFormats.Count;
            for (int i = 0; i < this.conditionalFormats.Count; i++)
            {
                num = num * 397 ^ this.conditionalFormats[i].GetHashCode();
            }
            return num;
        }
        /// <summary>
        /// Returns false for null and for objects that are not TCA, and otherwise defers to the
        /// typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            TCA tCA = obj as TCA;
            return tCA != null && this.Equals(tCA);
        }
        /// <summary>
        /// Compares every formatting attribute, the validation and the conditional formats. Name,
        /// Id, Index and Worksheet are ignored, so styles on different worksheets can be equal.
        /// </summary>
        public virtual bool Equals(TCA other)
        {
            // The background is compared by Color only when both sides are SolidColorBrush;
            // otherwise object.Equals is used. The Measure fields and Validation use
            // object.Equals, which treats two nulls as equal. The strings and nullable values use
            // ==, and the other brushes and dash styles use == on the objects. The
            // conditional-format counts are checked before the loop below, so indexing other's
            // list stays in range.
            return other != null && ((this.Background is SolidColorBrush && other.Background is SolidColorBrush) ? (((SolidColorBrush)this.Background).Color == ((SolidColorBrush)other.Background).Color) : object.Equals(this.Background, other.Background)) && this.BorderLeftBrush == other.BorderLeftBrush && object.Equals(this.BorderLeftSize, other.BorderLeftSize) && this.BorderLeftStyle == other.BorderLeftStyle && this.BorderTopBrush == other.BorderTopBrush && object.Equals(this.BorderTopSize, other.BorderTopSize) && this.BorderTopStyle == other.BorderTopStyle && this.BorderRightBrush == other.BorderRightBrush && object.Equals(this.BorderRightSize, other.BorderRightSize) && this.BorderRightStyle == other.BorderRightStyle && this.BorderBottomBrush == other.BorderBottomBrush && object.Equals(this.BorderBottomSize, other.BorderBottomSize) && this.BorderBottomStyle == other.BorderBottomStyle && this.PrimaryDiagonalBrush == other.PrimaryDiagonalBrush && object.Equals(this.PrimaryDiagonalSize, other.PrimaryDiagonalSize) && this.PrimaryDiagonalStyle == other.PrimaryDiagonalStyle && this.SecondaryDiagonalBrush == other.SecondaryDiagonalBrush && object.Equals(this.SecondaryDiagonalSize, other.SecondaryDiagonalSize) && this.SecondaryDiagonalStyle == other.SecondaryDiagonalStyle && this.Format == other.Format && (!(this.FontName != other.FontName) && this.FontSize == other.FontSize && this.FontBold == other.FontBold && this.FontItalic == other.FontItalic && this.FontUnderline == other.FontUnderline && this.FontStrikeout == other.FontStrikeout && this.TextBrush == other.TextBrush) && this.HorizontalAlignment == other.HorizontalAlignment && this.VerticalAlignment == other.VerticalAlignment && this.WrapText == other.WrapText && object.Equals(this.Indent, other.Indent) && object.Equals(this.PaddingLeft, other.PaddingLeft) && object.Equals(this.PaddingTop, other.PaddingTop) && object.Equals(this.PaddingRight, other.PaddingRight) && object.Equals(this.PaddingBottom, other.PaddingBottom) && object.Equals(this.Validation, other.Validation) && this.conditionalFormats.Count == other.conditionalFormats.Count && ((Func<bool>)delegate
            {
                // Walks both lists in step and fails at the first position whose items differ
                // under !=. The same formats in a different order therefore make two styles
                // unequal.
                int num = 0;
                while (num < this.conditionalFormats.Count)
                {
                    if (this.conditionalFormats[num] != other.conditionalFormats[num])
                    {
                        return false;
                    }
                    num++;
                }
                return true;
            })();
        }
        /// <summary>
        /// True only when the style is in the cleared state. That means every attribute is null,
        /// the validation is null or its LG() returns true, and there are no conditional formats. A
        /// non-null Validation is cast to RUZ here, so it must be a RUZ, as the copy constructor
        /// creates. Name, Id and Index are not checked.
        /// </summary>
        public virtual bool HN()
        {
            return this.Background == null && this.BorderLeftBrush == null && this.BorderLeftSize == null && this.BorderLeftStyle == null && this.BorderTopBrush == null && this.BorderTopSize == null && this.BorderTopStyle == null && this.BorderRightBrush == null && this.BorderRightSize == null && this.BorderRightStyle == null && this.BorderBottomBrush == null && this.BorderBottomSize == null && this.BorderBottomStyle == null && this.PrimaryDiagonalBrush == null && this.PrimaryDiagonalSize == null && this.PrimaryDiagonalStyle == null && this.SecondaryDiagonalBrush == null && this.SecondaryDiagonalSize == null && this.SecondaryDiagonalStyle == null && this.Format == null && this.FontName == null && !this.FontSize.HasValue && this.FontBold == null && this.FontItalic == null && this.FontUnderline == null && this.FontStrikeout == null && this.TextBrush == null && !this.HorizontalAlignment.HasValue && !this.VerticalAlignment.HasValue && !this.WrapText.HasValue && this.Indent == null && this.PaddingLeft == null && this.PaddingTop == null && this.PaddingRight == null && this.PaddingBottom == null && (this.Validation == null || ((RUZ)this.Validation).LG()) && this.conditionalFormats.Count == 0;
        }
        /// <summary>
        /// Clears every attribute and the validation through the setters, so each field that was
        /// set raises its own notification unless suppressed. Conditional formats, Name, Id and
        /// Index are left as they are, so HN stays false after Reset while any conditional format
        /// remains. ResetConditionalFormats clears that list separately.
        /// </summary>
        public virtual void Reset()
        {
            this.Background = null;
            this.BorderLeftBrush = null;
            this.BorderLeftSize = null;
            this.BorderLeftStyle = null;
            this.BorderTopBrush = null;
            this.BorderTopSize = null;
            this.BorderTopStyle = null;
            this.BorderRightBrush = null;
            this.BorderRightSize = null;
            this.BorderRightStyle = null;
            this.BorderBottomBrush = null;
            this.BorderBottomSize = null;
            this.BorderBottomStyle = null;
            this.PrimaryDiagonalBrush = null;
            this.PrimaryDiagonalSize = null;
            this.PrimaryDiagonalStyle = null;
            this.SecondaryDiagonalBrush = null;
            this.SecondaryDiagonalSize = null;
            this.SecondaryDiagonalStyle = null;
            this.Format = null;
            this.FontName = null;
            this.FontSize = null;
            this.FontBold = null;
            this.FontItalic = null;
            this.FontUnderline = null;
            this.FontStrikeout = null;
            this.TextBrush = null;
            this.HorizontalAlignment = null;
            this.VerticalAlignment = null;
            this.WrapText = null;
            this.Indent = null;
            this.PaddingLeft = null;
            this.PaddingTop = null;
            this.PaddingRight = null;
            this.PaddingBottom = null;
            this.Validation = null;
        }
        /// <summary>
        /// Clears only the validation, raising a Validation notification if one was set.
        /// </summary>
        public void ResetValidation()
        {
            this.Validation = null;
        }
        /// <summary>
        /// Empties the conditional-format collection. Any notification comes from the collection
        /// itself, not from ZV.
        /// </summary>
        public void ResetConditionalFormats()
        {
            this.ConditionalFormats.Clear();
        }
        /// <summary>
        /// Raises PropertyValueChanged with this style as the sender and does nothing when no
        /// handler is attached. Subclasses can override it to intercept every notification.
        /// </summary>
        protected virtual void YN(PropertyEventArgs e)
        {
            if (this.propertyValueChanged != null)
            {
                this.propertyValueChanged(this, e);
            }
        }
        /// <summary>
        /// Common exit point for every notifying setter. It builds the event arguments from the
        /// property name and both values, but only while suppressEvents is false. Notifications
        /// skipped while suppressed are not queued or replayed.
        /// </summary>
        protected void ZV(string propertyName, object oldValue, object newValue)
        {
            if (!this.suppressEvents)
            {
                this.YN(new PropertyEventArgs(propertyName, oldValue, newValue));
            }
        }
        /// <summary>
        /// Turns notifications off. The flag is a plain bool and not a counter, so two XV calls are
        /// undone by a single GV.
        /// </summary>
        public void XV()
        {
            this.suppressEvents = true;
        }
        /// <summary>
        /// Turns notifications back on. Changes made while they were off stay unreported.
        /// </summary>
        public void GV()
        {
            this.suppressEvents = false;
        }
        public IxvoTran.Spreadsheet.Wpf.Worksheet Worksheet
        {
            get
            {
                return this.worksheet;
            }
        }
        /// <summary>
        /// Notifies only on a real change; string == compares contents, so assigning an equal
        /// string raises nothing.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.name == value)
                {
                    return;
                }
                string oldValue = this.name;
                this.name = value;
                this.ZV("Name", oldValue, value);
            }
        }
        /// <summary>
        /// Same pattern as Name: an unchanged value returns early, and a different one stores the
        /// value and reports the old and new ids.
        /// </summary>
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id == value)
                {
                    return;
                }
                int oldValue = this.id;
                this.id = value;
                this.ZV("Id", oldValue, value);
            }
        }
        /// <summary>
        /// Assigned without an equality check and without ZV, so subscribers never see Index
        /// changes.
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
            }
        }
        /// <summary>
        /// The brush setters use ==, which compares WPF brush references. A new brush of the same
        /// color therefore counts as a change and raises an event, even though Equals would treat
        /// the two styles alike when both are solid brushes.
        /// </summary>
        public Brush Background
        {
            get
            {
                return this.background;
            }
            set
            {
                if (this.background == value)
                {
                    return;
                }
                Brush oldValue = this.background;
                this.background = value;
                this.ZV("Background", oldValue, value);
            }
        }
        public Brush BorderLeftBrush
        {
            get
            {
                return this.borderLeftBrush;
            }
            set
            {
                if (this.borderLeftBrush == value)
                {
                    return;
                }
                Brush oldValue = this.borderLeftBrush;
                this.borderLeftBrush = value;
                this.ZV("BorderLeftBrush", oldValue, value);
            }
        }
        /// <summary>
        /// The Measure setters use object.Equals, which handles null on either side and otherwise
        /// calls the Measure's own Equals, so an equal but distinct Measure causes no notification.
        /// </summary>
        public Measure BorderLeftSize
        {
            get
            {
                return this.borderLeftSize;
            }
            set
            {
                if (object.Equals(this.borderLeftSize, value))
                {
                    return;
                }
                Measure oldValue = this.borderLeftSize;
                this.borderLeftSize = value;
                this.ZV("BorderLeftSize", oldValue, value);
            }
        }
        /// <summary>
        /// DashStyle values are compared with == like the brushes. Reusing the shared DashStyles
        /// instances avoids notifications for equal styles.
        /// </summary>
        public DashStyle BorderLeftStyle
        {
            get
            {
                return this.borderLeftStyle;
            }
            set
            {
                if (this.borderLeftStyle == value)
                {
                    return;
                }
                DashStyle oldValue = this.borderLeftStyle;
                this.borderLeftStyle = value;
                this.ZV("BorderLeftStyle", oldValue, value);
            }
        }
        public Brush BorderTopBrush
        {
            get
            {
                return this.borderTopBrush;
            }
            set
            {
                if (this.borderTopBrush == value)
                {
                    return;
                }
                Brush oldValue = this.borderTopBrush;
                this.borderTopBrush = value;
                this.ZV("BorderTopBrush", oldValue, value);
            }
        }
        public Measure BorderTopSize
        {
            get
            {
                return this.borderTopSize;
            }
            set
            {
                if (object.Equals(this.borderTopSize, value))
                {
                    return;
                }
                Measure oldValue = this.borderTopSize;
                this.borderTopSize = value;
                this.ZV("BorderTopSize", oldValue, value);
            }
        }
        public DashStyle BorderTopStyle
        {
            get
            {
                return this.borderTopStyle;
            }
            set
            {
                if (this.borderTopStyle == value)
                {
                    return;
                }
                DashStyle oldValue = this.borderTopStyle;
                this.borderTopStyle = value;
                this.ZV("BorderTopStyle", oldValue, value);
            }
        }
        public Brush BorderRightBrush
        {
            get
            {
                return this.borderRightBrush;
            }
            set
            {
                if (this.borderRightBrush == value)
                {
                    return;
                }
                Brush oldValue = this.borderRightBrush;
                this.borderRightBrush = value;
                this.ZV("BorderRightBrush", oldValue, value);
            }
        }
        public Measure BorderRightSize
        {
            get
            {
                return this.borderRightSize;
            }
            set
            {
                if (object.Equals(this.borderRightSize, value))
                {
                    return;
                }
                Measure oldValue = this.borderRightSize;
                this.borderRightSize = value;
                this.ZV("BorderRightSize", oldValue, value);
            }
        }
        public DashStyle BorderRightStyle
        {
            get
            {
                return this.borderRightStyle;
            }
            set
            {
                if (this.borderRightStyle == value)
                {
                    return;
                }
                DashStyle oldValue = this.borderRightStyle;
                this.borderRightStyle = value;
                this.ZV("BorderRightStyle", oldValue, value);
            }
        }
        public Brush BorderBottomBrush
        {
            get
            {
                return this.borderBottomBrush;
            }
            set
            {
                if (this.borderBottomBrush == value)
                {
                    return;
                }
                Brush oldValue = this.borderBottomBrush;
                this.borderBottomBrush = value;
                this.ZV("BorderBottomBrush", oldValue, value);
            }
        }
        public Measure BorderBottomSize
        {
            get
            {
                return this.borderBottomSize;
            }
            set
            {
                if (object.Equals(this.borderBottomSize, value))
                {
                    return;
                }
                Measure oldValue = this.borderBottomSize;
                this.borderBottomSize = value;
                this.ZV("BorderBottomSize", oldValue, value);
            }
        }
        public DashStyle BorderBottomStyle
        {
            get
            {
                return this.borderBottomStyle;
            }
            set
            {
                if (this.borderBottomStyle == value)
                {
                    return;
                }
                DashStyle oldValue = this.borderBottomStyle;
                this.borderBottomStyle = value;
                this.ZV("BorderBottomStyle", oldValue, value);
            }
        }
        public Brush PrimaryDiagonalBrush
        {
            get
            {
                return this.primaryDiagonalBrush;
            }
            set
            {
                if (this.primaryDiagonalBrush == value)
                {
                    return;
                }
                Brush oldValue = this.primaryDiagonalBrush;
                this.primaryDiagonalBrush = value;
                this.ZV("PrimaryDiagonalBrush", oldValue, value);
            }
        }
        public Measure PrimaryDiagonalSize
        {
            get
            {
                return this.primaryDiagonalSize;
            }
            set
            {
                if (object.Equals(this.primaryDiagonalSize, value))
                {
                    return;
                }
                Measure oldValue = this.primaryDiagonalSize;
                this.primaryDiagonalSize = value;
                this.ZV("PrimaryDiagonalSize", oldValue, value);
            }
        }
        public DashStyle PrimaryDiagonalStyle
        {
            get
            {
                return this.primaryDiagonalStyle;
            }
            set
            {
                if (this.primaryDiagonalStyle == value)
                {
                    return;
                }
                DashStyle oldValue = this.primaryDiagonalStyle;
                this.primaryDiagonalStyle = value;
                this.ZV("PrimaryDiagonalStyle", oldValue, value);
            }
        }
        public Brush SecondaryDiagonalBrush
        {
            get
            {
                return this.secondaryDiagonalBrush;
            }
            set
            {
                if (this.secondaryDiagonalBrush == value)
                {
                    return;
                }
                Brush oldValue = this.secondaryDiagonalBrush;
                this.secondaryDiagonalBrush = value;
                this.ZV("SecondaryDiagonalBrush", oldValue, value);
            }
        }
        public Measure SecondaryDiagonalSize
        {
            get
            {
                return this.secondaryDiagonalSize;
            }
            set
            {
                if (object.Equals(this.secondaryDiagonalSize, value))
                {
                    return;
                }
                Measure oldValue = this.secondaryDiagonalSize;
                this.secondaryDiagonalSize = value;
                this.ZV("SecondaryDiagonalSize", oldValue, value);
            }
        }
        public DashStyle SecondaryDiagonalStyle
        {
            get
            {
                return this.secondaryDiagonalStyle;
            }
            set
            {
                if (this.secondaryDiagonalStyle == value)
                {
                    return;
                }
                DashStyle oldValue = this.secondaryDiagonalStyle;
                this.secondaryDiagonalStyle = value;
                this.ZV("SecondaryDiagonalStyle", oldValue, value);
            }
        }
        public string Format
        {
            get
            {
                return this.format;
            }
            set
            {
                if (this.format == value)
                {
                    return;
                }
                string oldValue = this.format;
                this.format = value;
                this.ZV("Format", oldValue, value);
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
                if (this.fontName == value)
                {
                    return;
                }
                string oldValue = this.fontName;
                this.fontName = value;
                this.ZV("FontName", oldValue, value);
            }
        }
        /// <summary>
        /// The nullable setters treat two values as the same only when both are empty or both hold
        /// equal values.
        /// </summary>
        public double? FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                double? num = this.fontSize;
                double? num2 = value;
                // Equal only if the underlying values match and both sides agree on HasValue.
                // Example: for a current null and a new value of 0, both GetValueOrDefault calls
                // give 0, but HasValue differs, so the value is stored and FontSize is reported.
                if (((num.GetValueOrDefault() == num2.GetValueOrDefault()) ? (num != null == (num2 != null)) : false))
                {
                    return;
                }
                double? num3 = this.fontSize;
                this.fontSize = value;
                this.ZV("FontSize", num3, value);
            }
        }
        /// <summary>
        /// Same test as FontSize: moving from null to false counts as a change even though both
        /// read as false through GetValueOrDefault.
        /// </summary>
        public bool? FontBold
        {
            get
            {
                return this.fontBold;
            }
            set
            {
                bool? num = this.fontBold;
                bool? flag = value;
                if (((num.GetValueOrDefault() == flag.GetValueOrDefault()) ? (num != null == (flag != null)) : false))
                {
                    return;
                }
                bool? flag2 = this.fontBold;
                this.fontBold = value;
                this.ZV("FontBold", flag2, value);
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
                bool? num = this.fontItalic;
                bool? flag = value;
                if (((num.GetValueOrDefault() == flag.GetValueOrDefault()) ? (num != null == (flag != null)) : false))
                {
                    return;
                }
                bool? flag2 = this.fontItalic;
                this.fontItalic = value;
                this.ZV("FontItalic", flag2, value);
            }
        }
        public bool? FontUnderline
        {
            get
            {
                return this.fontUnderline;
            }
            set
            {
                bool? num = this.fontUnderline;
                bool? flag = value;
                if (((num.GetValueOrDefault() == flag.GetValueOrDefault()) ? (num != null == (flag != null)) : false))
                {
                    return;
                }
                bool? flag2 = this.fontUnderline;
                this.fontUnderline = value;
                this.ZV("FontUnderline", flag2, value);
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
                bool? num = this.fontStrikeout;
                bool? flag = value;
                if (((num.GetValueOrDefault() == flag.GetValueOrDefault()) ? (num != null == (flag != null)) : false))
                {
                    return;
                }
                bool? flag2 = this.fontStrikeout;
                this.fontStrikeout = value;
                this.ZV("FontStrikeout", flag2, value);
            }
        }
        public Brush TextBrush
        {
            get
            {
                return this.textBrush;
            }
            set
            {
                if (this.textBrush == value)
                {
                    return;
                }
                Brush oldValue = this.textBrush;
                this.textBrush = value;
                this.ZV("TextBrush", oldValue, value);
            }
        }
        /// <summary>
        /// Uses the same nullable test as the font flags; null is the cleared state, separate from
        /// the Default member that BG uses.
        /// </summary>
        public HorizontalAlignment? HorizontalAlignment
        {
            get
            {
                return this.horizontalAlignment;
            }
            set
            {
                HorizontalAlignment? horizontalAlignment = this.horizontalAlignment;
                HorizontalAlignment? horizontalAlignment2 = value;
                if (((horizontalAlignment.GetValueOrDefault() == horizontalAlignment2.GetValueOrDefault()) ? (horizontalAlignment != null == (horizontalAlignment2 != null)) : false))
                {
                    return;
                }
                HorizontalAlignment? horizontalAlignment3 = this.horizontalAlignment;
                this.horizontalAlignment = value;
                this.ZV("HorizontalAlignment", horizontalAlignment3, value);
            }
        }
        public VerticalAlignment? VerticalAlignment
        {
            get
            {
                return this.verticalAlignment;
            }
            set
            {
                VerticalAlignment? verticalAlignment = this.verticalAlignment;
                VerticalAlignment? verticalAlignment2 = value;
                if (((verticalAlignment.GetValueOrDefault() == verticalAlignment2.GetValueOrDefault()) ? (verticalAlignment != null == (verticalAlignment2 != null)) : false))
                {
                    return;
                }
                VerticalAlignment? verticalAlignment3 = this.verticalAlignment;
                this.verticalAlignment = value;
                this.ZV("VerticalAlignment", verticalAlignment3, value);
            }
        }
        public bool? WrapText
        {
            get
            {
                return this.wrapText;
            }
            set
            {
                bool? num = this.wrapText;
                bool? flag = value;
                if (((num.GetValueOrDefault() == flag.GetValueOrDefault()) ? (num != null == (flag != null)) : false))
                {
                    return;
                }
                bool? flag2 = this.wrapText;
                this.wrapText = value;
                this.ZV("WrapText", flag2, value);
            }
        }
        /// <summary>
        /// Like the padding properties, a Measure compared with object.Equals; BG sets it to 0
        /// points instead of leaving it null.
        /// </summary>
        public Measure Indent
        {
            get
            {
                return this.indent;
            }
            set
            {
                if (object.Equals(this.indent, value))
                {
                    return;
                }
                Measure oldValue = this.indent;
                this.indent = value;
                this.ZV("Indent", oldValue, value);
            }
        }
        public Measure PaddingLeft
        {
            get
            {
                return this.paddingLeft;
            }
            set
            {
                if (object.Equals(this.paddingLeft, value))
                {
                    return;
                }
                Measure oldValue = this.paddingLeft;
                this.paddingLeft = value;
                this.ZV("PaddingLeft", oldValue, value);
            }
        }
        public Measure PaddingTop
        {
            get
            {
                return this.paddingTop;
            }
            set
            {
                if (object.Equals(this.paddingTop, value))
                {
                    return;
                }
                Measure oldValue = this.paddingTop;
                this.paddingTop = value;
                this.ZV("PaddingTop", oldValue, value);
            }
        }
        public Measure PaddingRight
        {
            get
            {
                return this.paddingRight;
            }
            set
            {
                if (object.Equals(this.paddingRight, value))
                {
                    return;
                }
                Measure oldValue = this.paddingRight;
                this.paddingRight = value;
                this.ZV("PaddingRight", oldValue, value);
            }
        }
        public Measure PaddingBottom
        {
            get
            {
                return this.paddingBottom;
            }
            set
            {
                if (object.Equals(this.paddingBottom, value))
                {
                    return;
                }
                Measure oldValue = this.paddingBottom;
                this.paddingBottom = value;
                this.ZV("PaddingBottom", oldValue, value);
            }
        }
        /// <summary>
        /// Compared with ==, so assigning a distinct validation object with the same content still
        /// counts as a change. The copy constructor always goes through this setter with a new RUZ.
        /// </summary>
        public IxvoTran.Spreadsheet.Wpf.IValidation Validation
        {
            get
            {
                return this.validation;
            }
            set
            {
                if (this.validation == value)
                {
                    return;
                }
                IValidation oldValue = this.validation;
                this.validation = value;
                this.ZV("Validation", oldValue, value);
            }
        }
        /// <summary>
        /// Exposes through IStyle the same collection instance as the public ConditionalFormats
        /// property, so changes through either one are visible through both.
        /// </summary>
        IConditionalFormatCollection IxvoTran.Spreadsheet.Wpf.IStyle.ConditionalFormats
        {
            get
            {
                return this.conditionalFormats;
            }
        }
        /// <summary>
        /// Typed access to the collection that the copy constructor fills through OA and that
        /// ResetConditionalFormats clears.
        /// </summary>
        public PCA ConditionalFormats
        {
            get
            {
                return this.conditionalFormats;
            }
        }
        /// <summary>
        /// Custom accessors maintain the delegate field without a lock, so handlers can be added or
        /// removed from several threads at once.
        /// </summary>
        public event EventHandler<PropertyEventArgs> PropertyValueChanged
        {
            // Builds the combined delegate from a snapshot and installs it only if the field still
            // holds that snapshot. If another thread changed it in between, the loop retries with
            // the fresh value, so no concurrent subscription is lost.
            add
            {
                EventHandler<PropertyEventArgs> eventHandler = this.propertyValueChanged;
                EventHandler<PropertyEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PropertyEventArgs> value2 = (EventHandler<PropertyEventArgs>)Delegate.Combine(eventHandler2, value);
                    // CompareExchange returns the value it found. The loop ends once that equals
                    // the snapshot used to build the new delegate, which means the swap succeeded.
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PropertyEventArgs>>(ref this.propertyValueChanged, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            // Mirrors add with Delegate.Remove. Removing a handler that was never added leaves the
            // list unchanged, and the exchange still completes.
            remove
            {
                EventHandler<PropertyEventArgs> eventHandler = this.propertyValueChanged;
                EventHandler<PropertyEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<PropertyEventArgs> value2 = (EventHandler<PropertyEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PropertyEventArgs>>(ref this.propertyValueChanged, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }
    }
}
