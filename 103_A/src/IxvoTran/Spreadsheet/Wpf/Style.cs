/*
 * Holds one set of cell formatting: background, four border sides and two diagonals (each with
 * brush, size and dash style), number format, font, alignment, wrapping, indent, padding,
 * validation and conditional formats. Every formatting property is nullable, and null means "not
 * set"; IsEmpty and Reset both work on that all-null state, while the static DefaultStyle has a
 * concrete value for each. Each setter skips the update when the value is unchanged, stores it,
 * then raises PropertyValueChanged with old and new values unless SuspendEvents has been called.
 * The copy constructor behind both Clone overloads copies through those setters, and Equals and
 * GetHashCode walk the same property list, with solid backgrounds compared by colour.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

#nullable enable

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Defines a cell style.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Style : IStyle, IEquatable<Style>, INotifyPropertyValueChanged, ICloneable
    {
        /// <summary>
        /// Backing field for Index. Unlike the IStyle properties it raises no change event, and it
        /// is not copied by the copy constructor or compared by Equals.
        /// </summary>
        int index;

        /// <summary>
        /// Gets or sets the zero-based index of the style in the <see cref="StyleCollection"/> object.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        #region Definition

        /// <summary>
        /// Builds DefaultStyle once per AppDomain, before Style is first used, and gives every
        /// formatting property a concrete value. Because DefaultStyle is a public mutable field,
        /// code elsewhere can still change or replace it.
        /// </summary>
        static Style()
        {
            // One brush is shared by all six border slots. Freeze makes it unmodifiable, so a
            // change through one slot cannot alter the others, and it can be read from any thread.
            var borderBrush = new SolidColorBrush(Color.FromArgb(255, 208, 215, 229));
            borderBrush.Freeze();

            // DefaultStyle has no worksheet, so its ConditionalFormatCollection is also created
            // with a null worksheet. The setters below raise change events, but nothing has
            // subscribed yet.
            DefaultStyle = new Style(null);
            DefaultStyle.Background = Brushes.White;

            // Each side gets the shared brush, size 1 and a solid dash style. The integer 1
            // becomes a Measure through an implicit conversion, since the property type is
            // Measure.
            DefaultStyle.BorderLeftBrush = borderBrush;
            DefaultStyle.BorderLeftSize = 1;
            DefaultStyle.BorderLeftStyle = DashStyles.Solid;

            DefaultStyle.BorderTopBrush = borderBrush;
            DefaultStyle.BorderTopSize = 1;
            DefaultStyle.BorderTopStyle = DashStyles.Solid;

            DefaultStyle.BorderRightBrush = borderBrush;
            DefaultStyle.BorderRightSize = 1;
            DefaultStyle.BorderRightStyle = DashStyles.Solid;

            DefaultStyle.BorderBottomBrush = borderBrush;
            DefaultStyle.BorderBottomSize = 1;
            DefaultStyle.BorderBottomStyle = DashStyles.Solid;

            DefaultStyle.PrimaryDiagonalBrush = borderBrush;
            // The diagonals get the same brush and dash style as the sides but size zero. The
            // float literal 0f is converted to Measure implicitly, just like the 1 used for the
            // sides.
            DefaultStyle.PrimaryDiagonalSize = 0f;
            DefaultStyle.PrimaryDiagonalStyle = DashStyles.Solid;

            DefaultStyle.SecondaryDiagonalBrush = borderBrush;
            DefaultStyle.SecondaryDiagonalSize = 0f;
            DefaultStyle.SecondaryDiagonalStyle = DashStyles.Solid;

            // Default number format string used when nothing overrides it.
            DefaultStyle.Format = "General";

            DefaultStyle.FontName = "Arial";
            // Font size is a nullable double, so the integer 9 is stored as 9.0.
            DefaultStyle.FontSize = 9;
            DefaultStyle.FontBold = false;
            DefaultStyle.FontItalic = false;
            DefaultStyle.FontUnderline = false;
            DefaultStyle.FontStrikeout = false;
            // Brushes.Black and Brushes.White are framework-shared frozen brushes, so every style
            // that copies them refers to the same instance.
            DefaultStyle.TextBrush = Brushes.Black;

            // These are the Wpf namespace's own alignment enums, not the System.Windows ones. The
            // qualifier avoids a clash with the property names.
            DefaultStyle.HorizontalAlignment = Wpf.HorizontalAlignment.Default;
            DefaultStyle.VerticalAlignment = Wpf.VerticalAlignment.Default;
            DefaultStyle.WrapText = false;

            // All four paddings are 1.5 points and the indent is 0 points. Measure carries its
            // unit, so these values stay in points until some consumer converts them.
            DefaultStyle.Indent = new Measure(0, MeasureUnit.Point);
            DefaultStyle.PaddingLeft = new Measure(1.5, MeasureUnit.Point);
            DefaultStyle.PaddingTop = new Measure(1.5, MeasureUnit.Point);
            DefaultStyle.PaddingRight = new Measure(1.5, MeasureUnit.Point);
            DefaultStyle.PaddingBottom = new Measure(1.5, MeasureUnit.Point);
        }

        /// <summary>
        /// Represents the default default style.
        /// </summary>
        public static Style DefaultStyle;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class.
        /// </summary>
        /// <param name="worksheet">Parent worksheet.</param>
        public Style(Worksheet? worksheet)
        {
            // The worksheet may be null, as it is for DefaultStyle. There is no setter, so a style
            // stays bound to the worksheet it was created with.
            this.worksheet = worksheet;
            // The conditional format collection is created here exactly once and bound to both the
            // worksheet and this style. Because the field is readonly, resetting empties the
            // collection rather than replacing it.
            conditionalFormats = new ConditionalFormatCollection(worksheet, this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Style"/> class.
        /// </summary>
        /// <param name="worksheet">Parent worksheet.</param>
        /// <param name="prototype">Style to copy.</param>
        public Style(Worksheet worksheet, IStyle? prototype)
            : this(worksheet)
        {
            // A null prototype leaves every formatting property null, so the new style reports
            // IsEmpty as true.
            if (prototype == null)
                return;

            // Only the background goes through Utilities.Clone. Every other brush, dash style and
            // Measure below is assigned directly from the prototype. Name, Id and Index are not
            // copied, so a copy starts with a null name and zero id and index.
            Background = Utilities.Clone(prototype.Background);
            BorderLeftBrush = prototype.BorderLeftBrush;
            BorderLeftSize = prototype.BorderLeftSize;
            BorderLeftStyle = prototype.BorderLeftStyle;

            BorderTopBrush = prototype.BorderTopBrush;
            BorderTopSize = prototype.BorderTopSize;
            BorderTopStyle = prototype.BorderTopStyle;

            BorderRightBrush = prototype.BorderRightBrush;
            BorderRightSize = prototype.BorderRightSize;
            BorderRightStyle = prototype.BorderRightStyle;

            BorderBottomBrush = prototype.BorderBottomBrush;
            BorderBottomSize = prototype.BorderBottomSize;
            BorderBottomStyle = prototype.BorderBottomStyle;

            PrimaryDiagonalBrush = prototype.PrimaryDiagonalBrush;
            PrimaryDiagonalSize = prototype.PrimaryDiagonalSize;
            PrimaryDiagonalStyle = prototype.PrimaryDiagonalStyle;

            SecondaryDiagonalBrush = prototype.SecondaryDiagonalBrush;
            SecondaryDiagonalSize = prototype.SecondaryDiagonalSize;
            SecondaryDiagonalStyle = prototype.SecondaryDiagonalStyle;

            Format = prototype.Format;

            FontName = prototype.FontName;
            FontSize = prototype.FontSize;
            FontBold = prototype.FontBold;
            FontItalic = prototype.FontItalic;
            FontUnderline = prototype.FontUnderline;
            FontStrikeout = prototype.FontStrikeout;
            TextBrush = prototype.TextBrush;

            HorizontalAlignment = prototype.HorizontalAlignment;
            VerticalAlignment = prototype.VerticalAlignment;
            WrapText = prototype.WrapText;

            Indent = prototype.Indent;
            PaddingLeft = prototype.PaddingLeft;
            PaddingTop = prototype.PaddingTop;
            PaddingRight = prototype.PaddingRight;
            PaddingBottom = prototype.PaddingBottom;

            // A non-null validation is rebuilt for this worksheet, with this style as its owner,
            // rather than shared with the prototype.
            if (prototype.Validation != null)
                Validation = new Validation(worksheet, this, prototype.Validation);

            // Each conditional format is handed to Add on this style's own collection. The
            // prototype's collection object itself is never shared.
            foreach (var cf in prototype.ConditionalFormats)
                conditionalFormats.Add(cf);
        }

        #endregion

        #region Object model

        /// <inheritdoc />
        public virtual object Clone()
        {
            // Keeps the same worksheet. The result is a Style boxed as object, so callers cast it,
            // or use the typed overload below.
            return new Style(worksheet, this);
        }

        /// <summary>
        /// Creates a new style copy using the specified worksheet.
        /// </summary>
        /// <param name="worksheet">Parent worksheet.</param>
        /// <returns>New instance of the <see cref="Style"/> class.</returns>
        public virtual Style Clone(Worksheet? worksheet)
        {
            // Use this overload to copy a style into another worksheet. Every formatting value and
            // the conditional formats come along, and a fresh Validation is built for the target
            // worksheet.
            return new Style(worksheet, this);
        }

        /// <inheritdoc />
        #pragma warning disable S2328
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply-by-397 wrap around on overflow instead of
            // throwing under a checked build.
            unchecked
            {
                // Starts at zero and folds in each property as hash * 397 ^ part, where a null
                // reference contributes 0. For example, with only FontSize = 9 set, every step
                // before FontSize leaves the hash at 0, FontSize yields 0 * 397 ^
                // (9.0).GetHashCode(), and each later step multiplies that by 397.
                var hashCode = 0;

                // A solid background is hashed by its Color, not by the brush object. Two separate
                // SolidColorBrush instances with the same colour therefore hash alike, which
                // matches the colour comparison in Equals. A null background adds nothing, and the
                // hash stays 0 at this point.
                if (Background is SolidColorBrush solidBrush)
                    hashCode = hashCode * 397 ^ solidBrush.Color.GetHashCode();
                else if (Background != null)
                    hashCode = hashCode * 397 ^ Background.GetHashCode();

                // The remaining brushes and dash styles are hashed as objects. This matches
                // Equals, which compares them as references rather than by colour.
                hashCode = (hashCode * 397) ^ (BorderLeftBrush != null ? BorderLeftBrush.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderLeftSize != null ? BorderLeftSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderLeftStyle != null ? BorderLeftStyle.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (BorderTopBrush != null ? BorderTopBrush.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderTopSize != null ? BorderTopSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderTopStyle != null ? BorderTopStyle.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (BorderRightBrush != null ? BorderRightBrush.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderRightSize != null ? BorderRightSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderRightStyle != null ? BorderRightStyle.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (BorderBottomBrush != null ? BorderBottomBrush.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderBottomSize != null ? BorderBottomSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BorderBottomStyle != null ? BorderBottomStyle.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (PrimaryDiagonalBrush != null ? PrimaryDiagonalBrush.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PrimaryDiagonalSize != null ? PrimaryDiagonalSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PrimaryDiagonalStyle != null ? PrimaryDiagonalStyle.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (SecondaryDiagonalBrush != null ? SecondaryDiagonalBrush.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SecondaryDiagonalSize != null ? SecondaryDiagonalSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SecondaryDiagonalStyle != null ? SecondaryDiagonalStyle.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (Format != null ? Format.GetHashCode() : 0);

                hashCode = (hashCode * 397) ^ (FontName != null ? FontName.GetHashCode() : 0);
                // FontSize and the other nullable value types need no null test, because
                // GetHashCode on an empty Nullable returns 0.
                hashCode = (hashCode * 397) ^ FontSize.GetHashCode();
                hashCode = (hashCode * 397) ^ FontBold.GetHashCode();
                hashCode = (hashCode * 397) ^ FontItalic.GetHashCode();
                hashCode = (hashCode * 397) ^ FontUnderline.GetHashCode();
                hashCode = (hashCode * 397) ^ FontStrikeout.GetHashCode();
                hashCode = (hashCode * 397) ^ (TextBrush != null ? TextBrush.GetHashCode() : 0);

                // Nullable enums hash by their underlying value, so any two styles with the same
                // alignment produce the same contribution.
                hashCode = (hashCode * 397) ^ HorizontalAlignment.GetHashCode();
                hashCode = (hashCode * 397) ^ VerticalAlignment.GetHashCode();
                hashCode = (hashCode * 397) ^ WrapText.GetHashCode();

                hashCode = (hashCode * 397) ^ (Indent != null ? Indent.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (PaddingLeft != null ? PaddingLeft.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (PaddingTop != null ? PaddingTop.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (PaddingRight != null ? PaddingRight.GetHashCode() : 0);
                hashCode = hashCode * 397 ^ (PaddingBottom != null ? PaddingBottom.GetHashCode() : 0);

                // Validation is included, so styles that differ only in validation normally land
                // in different hash buckets.
                hashCode = hashCode * 397 ^ (Validation != null ? Validation.GetHashCode() : 0);

                // The count is mixed in first, then each entry in order. The same conditional
                // formats in a different order give a different hash, just as Equals reports them
                // unequal.
                hashCode = hashCode * 397 ^ conditionalFormats.Count;
                for (int i = 0; i < conditionalFormats.Count; i++)
                    hashCode = hashCode * 397 ^ conditionalFormats[i].GetHashCode();

                return hashCode;
            }
        }
        #pragma warning restore S2328

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            // Anything that is not a Style, including null, is unequal. Otherwise the call goes to
            // the typed overload.
            if (!(obj is Style))
                return false;

            return Equals((Style)obj);
        }

        /// <summary>
        /// Indicates whether this style has the same values as another specified style.
        /// </summary>
        public virtual bool Equals(Style? other)
        {
            // Name, Id, Index and Worksheet take no part in equality, so identical formatting on
            // two worksheets compares equal.
            if (other == null)
                return false;

            #pragma warning disable S4136
            // When both backgrounds are SolidColorBrush they are equal if their colours match,
            // even when they are different objects. In every other case, such as one solid and one
            // gradient, or one null, the static object.Equals decides, and two nulls count as
            // equal.
            if ((Background is SolidColorBrush) && (other.Background is SolidColorBrush))
            {
                if (((SolidColorBrush)Background).Color != ((SolidColorBrush)other.Background).Color)
                    return false;
            }
            else if (!Equals(Background, other.Background))
                return false;

            // Border brushes and dash styles are compared with != on the reference. Sizes go
            // through Equals, so two equal Measure values match while two separate brush objects
            // of the same colour do not.
            if (BorderLeftBrush != other.BorderLeftBrush ||
                !Equals(BorderLeftSize, other.BorderLeftSize) ||
                BorderLeftStyle != other.BorderLeftStyle ||
                BorderTopBrush != other.BorderTopBrush ||
                !Equals(BorderTopSize, other.BorderTopSize) ||
                BorderTopStyle != other.BorderTopStyle ||
                BorderRightBrush != other.BorderRightBrush ||
                !Equals(BorderRightSize, other.BorderRightSize) ||
                BorderRightStyle != other.BorderRightStyle ||
                BorderBottomBrush != other.BorderBottomBrush ||
                !Equals(BorderBottomSize, other.BorderBottomSize) ||
                BorderBottomStyle != other.BorderBottomStyle ||
                PrimaryDiagonalBrush != other.PrimaryDiagonalBrush ||
                !Equals(PrimaryDiagonalSize, other.PrimaryDiagonalSize) ||
                PrimaryDiagonalStyle != other.PrimaryDiagonalStyle ||
                SecondaryDiagonalBrush != other.SecondaryDiagonalBrush ||
                !Equals(SecondaryDiagonalSize, other.SecondaryDiagonalSize) ||
                SecondaryDiagonalStyle != other.SecondaryDiagonalStyle)
                return false;

            // String == compares the text, so two format strings with the same characters are
            // equal even when they are separate instances.
            if (Format != other.Format)
                return false;

            // The nullable comparisons are lifted: null equals null, and null never equals a
            // value. So an unset FontBold differs from FontBold = false. TextBrush is compared by
            // reference, like the border brushes.
            if (!(FontName == other.FontName &&
                FontSize == other.FontSize &&
                FontBold == other.FontBold &&
                FontItalic == other.FontItalic &&
                FontUnderline == other.FontUnderline &&
                FontStrikeout == other.FontStrikeout &&
                TextBrush == other.TextBrush))
                return false;

            // Indent goes through Equals, which allows for a null Measure on either side.
            if (!(HorizontalAlignment == other.HorizontalAlignment &&
    VerticalAlignment == other.VerticalAlignment &&
    WrapText == other.WrapText &&
    Equals(Indent, other.Indent)))
                return false;

            if (!(Equals(PaddingLeft, other.PaddingLeft) &&
                Equals(PaddingTop, other.PaddingTop) &&
                Equals(PaddingRight, other.PaddingRight) &&
                Equals(PaddingBottom, other.PaddingBottom)))
                return false;

            // Two null validations are equal. Otherwise the Validation's own Equals decides.
            if (!Equals(Validation, other.Validation))
                return false;

            // The count check stops the index loop below from reading past the end of the shorter
            // collection.
            if (conditionalFormats.Count != other.conditionalFormats.Count)
                return false;

            // Entries are compared in position order with the ConditionalFormat type's !=
            // operator, so a reordered list is unequal.
            for (int i = 0; i < conditionalFormats.Count; i++)
                if (conditionalFormats[i] != other.conditionalFormats[i])
                    return false;
            #pragma warning restore S4136

            // Reached only when every group above matched.
            return true;
        }

        /// <summary>
        /// Determines whether this instance has default values.
        /// </summary>
        /// <returns>False if at least one property was set, otherwise true.</returns>
        public virtual bool IsEmpty()
        {
            // True only when every formatting property is null and there are no conditional
            // formats. A non-null validation still counts as empty when its IsDefault reports
            // true. Name, Id and Index are not examined, so a named style can still be empty.
            return Background == null &&
                BorderLeftBrush == null && BorderLeftSize == null && BorderLeftStyle == null &&
                BorderTopBrush == null && BorderTopSize == null && BorderTopStyle == null &&
                BorderRightBrush == null && BorderRightSize == null && BorderRightStyle == null &&
                BorderBottomBrush == null && BorderBottomSize == null && BorderBottomStyle == null &&
                PrimaryDiagonalBrush == null && PrimaryDiagonalSize == null && PrimaryDiagonalStyle == null &&
                SecondaryDiagonalBrush == null && SecondaryDiagonalSize == null && SecondaryDiagonalStyle == null &&
                Format == null &&
                FontName == null && !FontSize.HasValue && !FontBold.HasValue && !FontItalic.HasValue && !FontUnderline.HasValue && !FontStrikeout.HasValue && TextBrush == null &&
                !HorizontalAlignment.HasValue && !VerticalAlignment.HasValue && !WrapText.HasValue && Indent == null && PaddingLeft == null && PaddingTop == null && PaddingRight == null && PaddingBottom == null &&
                (Validation == null || ((Validation)Validation).IsDefault()) &&
                ConditionalFormats.Count == 0;
        }

        /// <summary>
        /// Defaults all style values.
        /// </summary>
        public virtual void Reset()
        {
            // Clears every formatting property through its setter. A change event fires for each
            // one that was set, unless events are suspended. Conditional formats, Name, Id and
            // Index are left as they are, so IsEmpty after Reset is true only if the conditional
            // format collection was already empty.
            Background = null;

            BorderLeftBrush = null;
            BorderLeftSize = null;
            BorderLeftStyle = null;

            BorderTopBrush = null;
            BorderTopSize = null;
            BorderTopStyle = null;

            BorderRightBrush = null;
            BorderRightSize = null;
            BorderRightStyle = null;

            BorderBottomBrush = null;
            BorderBottomSize = null;
            BorderBottomStyle = null;

            PrimaryDiagonalBrush = null;
            PrimaryDiagonalSize = null;
            PrimaryDiagonalStyle = null;

            SecondaryDiagonalBrush = null;
            SecondaryDiagonalSize = null;
            SecondaryDiagonalStyle = null;

            Format = null;

            FontName = null;
            FontSize = null;
            FontBold = null;
            FontItalic = null;
            FontUnderline = null;
            FontStrikeout = null;
            TextBrush = null;

            HorizontalAlignment = null;
            VerticalAlignment = null;
            WrapText = null;

            Indent = null;
            PaddingLeft = null;
            PaddingTop = null;
            PaddingRight = null;
            PaddingBottom = null;

            // Validation is dropped entirely rather than returned to a default instance.
            Validation = null;
        }

        /// <summary>
        /// Resets the data validation for the referencing cell.
        /// </summary>
        public void ResetValidation()
        {
            // Clears only the validation, which raises one change event if one was set.
            Validation = null;
        }

        /// <summary>
        /// Removes all conditional formats.
        /// </summary>
        public void ResetConditionalFormats()
        {
            // Empties the collection in place, because the field is readonly. No
            // PropertyValueChanged is raised from this class for the change.
            ConditionalFormats.Clear();
        }

        #endregion

        #region Events

        /// <summary>
        /// The event that is occurred when the property value has been changed.
        /// </summary>
        public event EventHandler<PropertyEventArgs>? PropertyValueChanged;

        /// <summary>
        /// Called when the property value has been changed.
        /// </summary>
        protected virtual void OnPropertyValueChanged(PropertyEventArgs e)
        {
            // The null-conditional call lets the event be raised safely when nobody has
            // subscribed.
            PropertyValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref='OnPropertyValueChanged'/> event.
        /// </summary>
        protected void RaisePropertyValueChanged(string propertyName, object oldValue, object newValue)
        {
            // While suspended, the change is dropped rather than queued. ResumeEvents does not
            // replay what was missed, so listeners must refresh themselves afterward.
            if (!suspendPropertyValueChangeEvents)
                OnPropertyValueChanged(new PropertyEventArgs(propertyName, oldValue, newValue));
        }

        /// <summary>
        /// A plain flag, not a counter. In nested Suspend/Resume pairs, the first ResumeEvents
        /// turns notifications back on.
        /// </summary>
        bool suspendPropertyValueChangeEvents;

        /// <summary>
        /// Temporally disables property change notifications.
        /// </summary>
        public void SuspendEvents()
        {
            // Use this before a batch of property changes, such as Reset or copying, so listeners
            // do not receive one event per property.
            suspendPropertyValueChangeEvents = true;
        }

        /// <summary>
        /// Resumes suspended property change notifications.
        /// </summary>
        public void ResumeEvents()
        {
            // Restores notifications only for later changes. Values set while suspended stay as
            // they are, with no event.
            suspendPropertyValueChangeEvents = false;
        }

        #endregion

        #region IStyle implementation

        /// <summary>
        /// Set only by the constructor and exposed read-only, so it cannot be changed later.
        /// </summary>
        Worksheet? worksheet;
        /// <inheritdoc />
        public Worksheet? Worksheet
        {
            get { return worksheet; }
        }

        string? name;
        /// <inheritdoc />
        public string? Name
        {
            get { return name; }
            set
            {
                // Assigning the same text is a no-op that raises no event.
                if (name == value)
                    return;

                string? oldValue = name;
                name = value;
                RaisePropertyValueChanged(nameof(Name), oldValue, value);
            }
        }

        int id;
        /// <inheritdoc />
        public int Id
        {
            get { return id; }
            set
            {
                // Setting the current id again does nothing. Only a real change raises an event,
                // carrying the previous id as the old value.
                if (id == value)
                    return;

                var oldValue = id;
                id = value;
                RaisePropertyValueChanged(nameof(Id), oldValue, value);
            }
        }

        Brush? background;
        /// <inheritdoc />
        public Brush? Background
        {
            get { return background; }
            set
            {
                // The setter compares by reference. Assigning a different SolidColorBrush of the
                // same colour counts as a change and raises an event, even though Equals would
                // treat the two styles as equal.
                if (background == value)
                    return;

                var oldValue = background;
                background = value;
                RaisePropertyValueChanged(nameof(Background), oldValue, value);
            }
        }

        Brush? borderLeftBrush;
        /// <inheritdoc />
        public Brush? BorderLeftBrush
        {
            get { return borderLeftBrush; }
            set
            {
                // The border brush setters use the same reference check. A new brush instance is
                // always a change, even with identical content.
                if (borderLeftBrush == value)
                    return;

                var oldValue = borderLeftBrush;
                borderLeftBrush = value;
                RaisePropertyValueChanged(nameof(BorderLeftBrush), oldValue, value);
            }
        }

        Measure? borderLeftSize;
        /// <inheritdoc />
        public Measure? BorderLeftSize
        {
            get { return borderLeftSize; }
            set
            {
                // Measure-valued setters use Equals rather than ==. An equal Measure in a separate
                // instance is treated as no change and raises no event.
                if (Equals(borderLeftSize, value))
                    return;

                var oldValue = borderLeftSize;
                borderLeftSize = value;
                RaisePropertyValueChanged(nameof(BorderLeftSize), oldValue, value);
            }
        }

        DashStyle? borderLeftStyle;
        /// <inheritdoc />
        public DashStyle? BorderLeftStyle
        {
            get { return borderLeftStyle; }
            set
            {
                // DashStyle is compared by reference. For example, DashStyles.Solid is one shared
                // instance, so assigning it twice raises only one event.
                if (borderLeftStyle == value)
                    return;

                var oldValue = borderLeftStyle;
                borderLeftStyle = value;
                RaisePropertyValueChanged(nameof(BorderLeftStyle), oldValue, value);
            }
        }

        Brush? borderTopBrush;
        /// <inheritdoc />
        public Brush? BorderTopBrush
        {
            get { return borderTopBrush; }
            set
            {
                // The top border follows the same pattern as the left one: reference check for the
                // brush, then store, then notify.
                if (borderTopBrush == value)
                    return;

                var oldValue = borderTopBrush;
                borderTopBrush = value;
                RaisePropertyValueChanged(nameof(BorderTopBrush), oldValue, value);
            }
        }

        Measure? borderTopSize;
        /// <inheritdoc />
        public Measure? BorderTopSize
        {
            get { return borderTopSize; }
            set
            {
                // The Equals check also handles null on either side. Clearing a size that is
                // already null does nothing.
                if (Equals(borderTopSize, value))
                    return;

                var oldValue = borderTopSize;
                borderTopSize = value;
                RaisePropertyValueChanged(nameof(BorderTopSize), oldValue, value);
            }
        }

        DashStyle? borderTopStyle;
        /// <inheritdoc />
        public DashStyle? BorderTopStyle
        {
            get { return borderTopStyle; }
            set
            {
                if (borderTopStyle == value)
                    return;

                var oldValue = borderTopStyle;
                borderTopStyle = value;
                RaisePropertyValueChanged(nameof(BorderTopStyle), oldValue, value);
            }
        }

        Brush? borderRightBrush;
        /// <inheritdoc />
        public Brush? BorderRightBrush
        {
            get { return borderRightBrush; }
            set
            {
                if (borderRightBrush == value)
                    return;

                var oldValue = borderRightBrush;
                borderRightBrush = value;
                RaisePropertyValueChanged(nameof(BorderRightBrush), oldValue, value);
            }
        }

        Measure? borderRightSize;
        /// <inheritdoc />
        public Measure? BorderRightSize
        {
            get { return borderRightSize; }
            set
            {
                // The right border size uses the same value-based check as the other sizes.
                if (Equals(borderRightSize, value))
                    return;

                var oldValue = borderRightSize;
                borderRightSize = value;
                RaisePropertyValueChanged(nameof(BorderRightSize), oldValue, value);
            }
        }

        DashStyle? borderRightStyle;
        /// <inheritdoc />
        public DashStyle? BorderRightStyle
        {
            get { return borderRightStyle; }
            set
            {
                if (borderRightStyle == value)
                    return;

                var oldValue = borderRightStyle;
                borderRightStyle = value;
                RaisePropertyValueChanged(nameof(BorderRightStyle), oldValue, value);
            }
        }

        Brush? borderBottomBrush;
        /// <inheritdoc />
        public Brush? BorderBottomBrush
        {
            get { return borderBottomBrush; }
            set
            {
                if (borderBottomBrush == value)
                    return;

                var oldValue = borderBottomBrush;
                borderBottomBrush = value;
                RaisePropertyValueChanged(nameof(BorderBottomBrush), oldValue, value);
            }
        }

        Measure? borderBottomSize;
        /// <inheritdoc />
        public Measure? BorderBottomSize
        {
            get { return borderBottomSize; }
            set
            {
                // The bottom border size uses the same value-based check.
                if (Equals(borderBottomSize, value))
                    return;

                var oldValue = borderBottomSize;
                borderBottomSize = value;
                RaisePropertyValueChanged(nameof(BorderBottomSize), oldValue, value);
            }
        }

        DashStyle? borderBottomStyle;
        /// <inheritdoc />
        public DashStyle? BorderBottomStyle
        {
            get { return borderBottomStyle; }
            set
            {
                if (borderBottomStyle == value)
                    return;

                var oldValue = borderBottomStyle;
                borderBottomStyle = value;
                RaisePropertyValueChanged(nameof(BorderBottomStyle), oldValue, value);
            }
        }

        Brush? primaryDiagonalBrush;
        /// <inheritdoc />
        public Brush? PrimaryDiagonalBrush
        {
            get { return primaryDiagonalBrush; }
            set
            {
                if (primaryDiagonalBrush == value)
                    return;

                var oldValue = primaryDiagonalBrush;
                primaryDiagonalBrush = value;
                RaisePropertyValueChanged(nameof(PrimaryDiagonalBrush), oldValue, value);
            }
        }

        Measure? primaryDiagonalSize;
        /// <inheritdoc />
        public Measure? PrimaryDiagonalSize
        {
            get { return primaryDiagonalSize; }
            set
            {
                // Setting the diagonal size to zero after DefaultStyle's zero raises no event if
                // the two Measure values are equal.
                if (Equals(primaryDiagonalSize, value))
                    return;

                var oldValue = primaryDiagonalSize;
                primaryDiagonalSize = value;
                RaisePropertyValueChanged(nameof(PrimaryDiagonalSize), oldValue, value);
            }
        }

        DashStyle? primaryDiagonalStyle;
        /// <inheritdoc />
        public DashStyle? PrimaryDiagonalStyle
        {
            get { return primaryDiagonalStyle; }
            set
            {
                if (primaryDiagonalStyle == value)
                    return;

                var oldValue = primaryDiagonalStyle;
                primaryDiagonalStyle = value;
                RaisePropertyValueChanged(nameof(PrimaryDiagonalStyle), oldValue, value);
            }
        }

        Brush? secondaryDiagonalBrush;
        /// <inheritdoc />
        public Brush? SecondaryDiagonalBrush
        {
            get { return secondaryDiagonalBrush; }
            set
            {
                if (secondaryDiagonalBrush == value)
                    return;

                var oldValue = secondaryDiagonalBrush;
                secondaryDiagonalBrush = value;
                RaisePropertyValueChanged(nameof(SecondaryDiagonalBrush), oldValue, value);
            }
        }

        Measure? secondaryDiagonalSize;
        /// <inheritdoc />
        public Measure? SecondaryDiagonalSize
        {
            get { return secondaryDiagonalSize; }
            set
            {
                // The second diagonal follows the same rules as the first.
                if (Equals(secondaryDiagonalSize, value))
                    return;

                var oldValue = secondaryDiagonalSize;
                secondaryDiagonalSize = value;
                RaisePropertyValueChanged(nameof(SecondaryDiagonalSize), oldValue, value);
            }
        }

        DashStyle? secondaryDiagonalStyle;
        /// <inheritdoc />
        public DashStyle? SecondaryDiagonalStyle
        {
            get { return secondaryDiagonalStyle; }
            set
            {
                if (secondaryDiagonalStyle == value)
                    return;

                var oldValue = secondaryDiagonalStyle;
                secondaryDiagonalStyle = value;
                RaisePropertyValueChanged(nameof(SecondaryDiagonalStyle), oldValue, value);
            }
        }

        string? format;
        /// <inheritdoc />
        public string? Format
        {
            get { return format; }
            set
            {
                // Format is compared as text. Resetting it to null from "General" raises an event
                // carrying both values.
                if (format == value)
                    return;

                var oldValue = format;
                format = value;
                RaisePropertyValueChanged(nameof(Format), oldValue, value);
            }
        }

        string? fontName;
        /// <inheritdoc />
        public string? FontName
        {
            get { return fontName; }
            set
            {
                if (fontName == value)
                    return;

                var oldValue = fontName;
                fontName = value;
                RaisePropertyValueChanged(nameof(FontName), oldValue, value);
            }
        }

        double? fontSize;
        /// <inheritdoc />
        public double? FontSize
        {
            get { return fontSize; }
            set
            {
                // The nullable double comparison is lifted. For example, going from null to 9 is a
                // change, 9 to 9.0 is not, and null to null is not.
                if (fontSize == value)
                    return;

                var oldValue = fontSize;
                fontSize = value;
                RaisePropertyValueChanged(nameof(FontSize), oldValue, value);
            }
        }

        bool? fontBold;
        /// <inheritdoc />
        public bool? FontBold
        {
            get { return fontBold; }
            set
            {
                // The three-state bools keep null distinct from false, so setting false on an
                // unset style raises an event.
                if (fontBold == value)
                    return;

                var oldValue = fontBold;
                fontBold = value;
                RaisePropertyValueChanged(nameof(FontBold), oldValue, value);
            }
        }

        bool? fontItalic;
        /// <inheritdoc />
        public bool? FontItalic
        {
            get { return fontItalic; }
            set
            {
                if (fontItalic == value)
                    return;

                var oldValue = fontItalic;
                fontItalic = value;
                RaisePropertyValueChanged(nameof(FontItalic), oldValue, value);
            }
        }

        bool? fontUnderline;

        /// <inheritdoc />
        public bool? FontUnderline
        {
            get { return fontUnderline; }
            set
            {
                // Same three-state handling as the other font flags.
                if (fontUnderline == value)
                    return;

                var oldValue = fontUnderline;
                fontUnderline = value;
                RaisePropertyValueChanged(nameof(FontUnderline), oldValue, value);
            }
        }

        bool? fontStrikeout;
        /// <inheritdoc />
        public bool? FontStrikeout
        {
            get { return fontStrikeout; }
            set
            {
                // Same three-state handling as the other font flags.
                if (fontStrikeout == value)
                    return;

                var oldValue = fontStrikeout;
                fontStrikeout = value;
                RaisePropertyValueChanged(nameof(FontStrikeout), oldValue, value);
            }
        }

        Brush? textBrush;
        /// <inheritdoc />
        public Brush? TextBrush
        {
            get { return textBrush; }
            set
            {
                // The text brush is compared by reference, like the other brushes.
                if (textBrush == value)
                    return;

                var oldValue = textBrush;
                textBrush = value;
                RaisePropertyValueChanged(nameof(TextBrush), oldValue, value);
            }
        }

        HorizontalAlignment? horizontalAlignment;
        /// <inheritdoc />
        public HorizontalAlignment? HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set
            {
                // The nullable enum comparison treats null as distinct from every member,
                // including Default.
                if (horizontalAlignment == value)
                    return;

                var oldValue = horizontalAlignment;
                horizontalAlignment = value;
                RaisePropertyValueChanged(nameof(HorizontalAlignment), oldValue, value);
            }
        }

        VerticalAlignment? verticalAlignment;
        /// <inheritdoc />
        public VerticalAlignment? VerticalAlignment
        {
            get { return verticalAlignment; }
            set
            {
                // Same rule as HorizontalAlignment: an unset alignment differs from Default.
                if (verticalAlignment == value)
                    return;

                var oldValue = verticalAlignment;
                verticalAlignment = value;
                RaisePropertyValueChanged(nameof(VerticalAlignment), oldValue, value);
            }
        }

        bool? wrapText;
        /// <inheritdoc />
        public bool? WrapText
        {
            get { return wrapText; }
            set
            {
                // Setting WrapText to false on an unset style is a change and raises an event.
                if (wrapText == value)
                    return;

                var oldValue = wrapText;
                wrapText = value;
                RaisePropertyValueChanged(nameof(WrapText), oldValue, value);
            }
        }

        Measure? indent;
        /// <inheritdoc />
        public Measure? Indent
        {
            get { return indent; }
            set
            {
                // The indent uses the Measure Equals check, so re-assigning an equal indent is
                // silent.
                if (Equals(indent, value))
                    return;

                var oldValue = indent;
                indent = value;
                RaisePropertyValueChanged(nameof(Indent), oldValue, value);
            }
        }

        Measure? paddingLeft;
        /// <inheritdoc />
        public Measure? PaddingLeft
        {
            get { return paddingLeft; }
            set
            {
                // The padding setters below all use the Measure Equals check.
                if (Equals(paddingLeft, value))
                    return;

                var oldValue = paddingLeft;
                paddingLeft = value;
                RaisePropertyValueChanged(nameof(PaddingLeft), oldValue, value);
            }
        }

        Measure? paddingTop;
        /// <inheritdoc />
        public Measure? PaddingTop
        {
            get { return paddingTop; }
            set
            {
                // An equal but separately created Measure for the top padding raises no event.
                if (Equals(paddingTop, value))
                    return;

                var oldValue = paddingTop;
                paddingTop = value;
                RaisePropertyValueChanged(nameof(PaddingTop), oldValue, value);
            }
        }

        Measure? paddingRight;
        /// <inheritdoc />
        public Measure? PaddingRight
        {
            get { return paddingRight; }
            set
            {
                // Same value-based check for the right padding.
                if (Equals(paddingRight, value))
                    return;

                var oldValue = paddingRight;
                paddingRight = value;
                RaisePropertyValueChanged(nameof(PaddingRight), oldValue, value);
            }
        }

        Measure? paddingBottom;
        /// <inheritdoc />
        public Measure? PaddingBottom
        {
            get { return paddingBottom; }
            set
            {
                // Same value-based check for the bottom padding.
                if (Equals(paddingBottom, value))
                    return;

                var oldValue = paddingBottom;
                paddingBottom = value;
                RaisePropertyValueChanged(nameof(PaddingBottom), oldValue, value);
            }
        }

        IValidation? validation;
        /// <inheritdoc />
        public IValidation? Validation
        {
            get { return validation; }
            set
            {
                // Validation is compared by reference. Assigning a new Validation that is equal to
                // the current one still raises an event.
                if (validation == value)
                    return;

                var oldValue = validation;
                validation = value;
                RaisePropertyValueChanged(nameof(Validation), oldValue, value);
            }
        }

        /// <summary>
        /// Created in the constructor and never replaced. Adding, removing or clearing entries
        /// raises no PropertyValueChanged from Style itself.
        /// </summary>
        readonly ConditionalFormatCollection conditionalFormats;
        /// <summary>
        /// The explicit interface implementation exposes the same collection instance typed as the
        /// interface.
        /// </summary>
        IConditionalFormatCollection IStyle.ConditionalFormats
        {
            get { return conditionalFormats; }
        }

        /// <summary>
        /// Gets conditional formats of the style.
        /// </summary>
        public ConditionalFormatCollection ConditionalFormats
        {
            // The public property returns the concrete collection type, which callers use to call
            // Add and Clear directly.
            get { return conditionalFormats; }
        }

        #endregion
    }
}
