/*
 * Helpers for a WPF spreadsheet view. A type converter maps unit names to and from the public
 * static fields of MeasureUnit. EffectiveStyle flattens a prioritised list of cell styles into one
 * read-only style, where the first value found wins and conditional formats are applied before
 * plain styles. A mouse interaction selects a drawn object and resizes or moves it through a
 * ResizeDelta that is created on drag and accepted or reverted on release. The remaining types add
 * separator-checked number parsing, ordering for outline groups, and an interaction that only
 * stores a zoom orientation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;


namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Converts between a unit name and a MeasureUnit by finding a public static field of
    /// MeasureUnit with that name, ignoring case; unmatched input is returned unchanged instead of
    /// throwing.
    /// </summary>
    internal class MeasureUnitConverter : TypeConverter
    {
        public MeasureUnitConverter()
        {
        }

        public override bool CanConvertFrom(
            ITypeDescriptorContext context,
            Type sourceType)
        {
            // Only strings can be parsed; any other source type is refused before ConvertFrom is
            // reached.
            return (sourceType == typeof(string));
        }

        public override bool CanConvertTo(
            ITypeDescriptorContext context,
            Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            // InstanceDescriptor support lets designer serialization write a reference to the
            // matching static field instead of building a new unit.
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return false;
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            string unitName = value as string;

            // A non-string value is handed back as it is, so the caller may receive something
            // other than a MeasureUnit.
            if (unitName == null)
                return value;

            // Trimming makes an input with surrounding spaces match the same field as the bare
            // name, and the lookup ignores case.
            unitName = unitName.Trim();
            FieldInfo unitField = typeof(MeasureUnit).GetField(unitName,
                BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public);

            // An unknown name returns the original string, so callers must check the result type
            // themselves.
            if (unitField != null)
                return unitField.GetValue(null);
            else return value;
        }

        public override object ConvertTo(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value,
            Type destinationType)
        {
            MeasureUnit mu = value as MeasureUnit;

            // Anything that is not a MeasureUnit, including null, passes through untouched.
            if (mu == null)
                return value;

            if (destinationType == typeof(string))
                return mu.Name;

            if (destinationType == typeof(InstanceDescriptor))
            {
                // The descriptor can only be built when a static field shares the unit's Name;
                // otherwise the method falls through and returns the value itself.
                FieldInfo unitField = typeof(MeasureUnit).GetField(mu.Name,
                    BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public);

                if (unitField != null)
                    return new InstanceDescriptor(unitField, null);
            }

            return value;
        }

        public override bool GetStandardValuesSupported(
            ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(
            ITypeDescriptorContext context)
        {
            // Supplies MeasureUnit.DefaultUnits as the list offered to property editors.
            return new StandardValuesCollection(MeasureUnit.DefaultUnits);
        }
    }

    /// <summary>
    /// A read-only style computed once in the constructor; its setters and its identity and reset
    /// members all throw, because it is a calculated view and not a stored style entry.
    /// </summary>
    internal class EffectiveStyle : IStyle
    {
		/// <summary>
		/// Evaluates conditional formats by default.
		/// </summary>
		public EffectiveStyle(Worksheet worksheet, Cell currCell, object currVal, params IStyle[] styles)
            : this(worksheet, true, currCell, currVal, styles)
		{
		}

		public EffectiveStyle(Worksheet worksheet, bool calcCondFormats, Cell currCell, object currVal, params IStyle[] styles)
		{
			Worksheet = worksheet;
            this.styles = new List<IStyle>();

            // Null entries are dropped, and the remaining order is the priority order: earlier
            // styles win over later ones.
            foreach (IStyle s in styles)
                if (s != null)
                    this.styles.Add(s);

            // Must be assigned before Evaluate runs, because Evaluate reads it to decide whether
            // to test conditional formats.
            this.calcCondFormats = calcCondFormats;
			Evaluate(currCell, currVal);
		}

		/// <summary>
		/// Returns true as soon as any given style has at least one conditional format.
		/// </summary>
		public static bool HasConditionalFormats(params Style[] styles)
		{
			foreach (Style s in styles)
				if (s.ConditionalFormats.Count > 0)
					return true;

			return false;
		}

		public bool HasConditionalFormats()
		{
			// Works on the already filtered list, so null styles passed to the constructor are not
			// visited.
			foreach (IStyle s in styles)
				if (s.ConditionalFormats.Count() > 0)
					return true;

			return false;
		}

		/// <summary>
		/// Order matters: matching conditional formats are merged first, then the styles
		/// themselves, then the default style. Example: with styles [cell, column], where cell sets
		/// FontBold true and has a matching format that sets a red Background, and column sets a
		/// blue Background and FontBold false, the result is a red Background and FontBold true.
		/// Conditional formats of every style come before any plain style, so a match on column
		/// also beats cell's own values.
		/// </summary>
		private void Evaluate(Cell cell, object value)
		{
			if (calcCondFormats)
			{
				foreach (IStyle s in styles)
				{
					foreach (IConditionalFormat f in s.ConditionalFormats)
					{
						// The cast requires each conditional format entry to be the concrete
						// ConditionalFormat type.
						ConditionalFormat condFormat = (ConditionalFormat)f;
						if (condFormat.Matches(Worksheet.Workbook, cell, value))
							Merge(condFormat.Style);
					}
				}
			}

			foreach (IStyle s in styles)
				Merge(s);

			// These flags are captured before the default style is merged, so they are true only
			// when a conditional format or a supplied style gave the value.
			isBackgroundSet = background != null;
			isBorderLeftSet = borderLeftBrush != null;
			isBorderTopSet = borderTopBrush != null;
			isBorderRightSet = borderRightBrush != null;
			isBorderBottomSet = borderBottomBrush != null;
			isPrimaryDiagonalSet = primaryDiagonalBrush != null;
			isSecondaryDiagonalSet = secondaryDiagonalBrush != null;
			isTextBrushSet = textBrush != null;

			// The default style fills whatever is still unset; any property the default leaves
			// null stays null.
			Merge(Style.DefaultStyle);
		}

		/// <summary>
		/// Copies a property only while this style's field is still null or has no value, so the
		/// first style to supply a property keeps it and later merges cannot overwrite it.
		/// </summary>
		private void Merge(IStyle style)
		{
			if (background == null)
				background = style.Background;
			if (borderLeftBrush == null)
				borderLeftBrush = style.BorderLeftBrush;
			if (borderLeftSize == null)
				borderLeftSize = style.BorderLeftSize;
			if (borderLeftStyle == null)
				borderLeftStyle = style.BorderLeftStyle;
			if (borderTopBrush == null)
				borderTopBrush = style.BorderTopBrush;
			if (borderTopSize == null)
				borderTopSize = style.BorderTopSize;
			if (borderTopStyle == null)
				borderTopStyle = style.BorderTopStyle;
			if (borderRightBrush == null)
				borderRightBrush = style.BorderRightBrush;
			if (borderRightSize == null)
				borderRightSize = style.BorderRightSize;
			if (borderRightStyle == null)
				borderRightStyle = style.BorderRightStyle;
			if (borderBottomBrush == null)
				borderBottomBrush = style.BorderBottomBrush;
			if (borderBottomSize == null)
				borderBottomSize = style.BorderBottomSize;
			if (borderBottomStyle == null)
				borderBottomStyle = style.BorderBottomStyle;
			if (primaryDiagonalBrush == null)
				primaryDiagonalBrush = style.PrimaryDiagonalBrush;
			if (primaryDiagonalSize == null)
				primaryDiagonalSize = style.PrimaryDiagonalSize;
			if (primaryDiagonalStyle == null)
				primaryDiagonalStyle = style.PrimaryDiagonalStyle;
			if (secondaryDiagonalBrush == null)
				secondaryDiagonalBrush = style.SecondaryDiagonalBrush;
			if (secondaryDiagonalSize == null)
				secondaryDiagonalSize = style.SecondaryDiagonalSize;
			if (secondaryDiagonalStyle == null)
				secondaryDiagonalStyle = style.SecondaryDiagonalStyle;
			if (format == null)
				format = style.Format;
			if (fontName == null)
				fontName = style.FontName;
			if (!fontSize.HasValue)
				fontSize = style.FontSize;
			if (!fontBold.HasValue)
				fontBold = style.FontBold;
			if (!fontItalic.HasValue)
				fontItalic = style.FontItalic;
			if (!fontUnderline.HasValue)
				fontUnderline = style.FontUnderline;
			if (!fontStrikeout.HasValue)
				fontStrikeout = style.FontStrikeout;
			if (textBrush == null)
				textBrush = style.TextBrush;
			if (!horizontalAlignment.HasValue)
				horizontalAlignment = style.HorizontalAlignment;
			if (!verticalAlignment.HasValue)
				verticalAlignment = style.VerticalAlignment;
			if (!wrapText.HasValue)
				wrapText = style.WrapText;
			if (indent == null)
				indent = style.Indent;
			if (paddingLeft == null)
				paddingLeft = style.PaddingLeft;
			if (paddingTop == null)
				paddingTop = style.PaddingTop;
			if (paddingRight == null)
				paddingRight = style.PaddingRight;
			if (paddingBottom == null)
				paddingBottom = style.PaddingBottom;
		}

		/// <summary>
		/// An effective style has no identity in the workbook, so Id and Index are unavailable.
		/// </summary>
		public int Id
		{
			get { throw new InvalidOperationException(); }
			set { throw new InvalidOperationException(); }
		}

		public int Index
		{
			get { throw new InvalidOperationException(); }
			set { throw new InvalidOperationException(); }
		}

		public void Reset()
		{
			throw new InvalidOperationException();
		}

		public void ResetValidation()
		{
			throw new InvalidOperationException();
		}

		public void ResetConditionalFormats()
		{
			throw new InvalidOperationException();
		}

		public Worksheet Worksheet { get; private set; }
        /// <summary>
        /// Non-null source styles in priority order; also used later to resolve Validation.
        /// </summary>
        private List<IStyle> styles;
        private bool calcCondFormats;

		Brush background;
		public Brush Background
		{
			get { return background; }
			set { throw new InvalidOperationException(); }
		}

		bool isBackgroundSet;
		public bool IsBackgroundSet
		{
			get { return isBackgroundSet; }
		}

		Brush borderLeftBrush;
		public Brush BorderLeftBrush
		{
			get { return borderLeftBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isBorderLeftSet;
		public bool IsBorderLeftSet
		{
			get { return isBorderLeftSet; }
		}

		Measure borderLeftSize;
		public Measure BorderLeftSize
		{
			get { return borderLeftSize; }
			set { throw new InvalidOperationException(); }
		}

		DashStyle borderLeftStyle;
		public DashStyle BorderLeftStyle
		{
			get { return borderLeftStyle; }
			set { throw new InvalidOperationException(); }
		}

		Brush borderTopBrush;
		public Brush BorderTopBrush
		{
			get { return borderTopBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isBorderTopSet;
		public bool IsBorderTopSet
		{
			get { return isBorderTopSet; }
		}

		Measure borderTopSize;
		public Measure BorderTopSize
		{
			get { return borderTopSize; }
			set { throw new InvalidOperationException(); }
		}

		DashStyle borderTopStyle;
		public DashStyle BorderTopStyle
		{
			get { return borderTopStyle; }
			set { throw new InvalidOperationException(); }
		}

		Brush borderRightBrush;
		public Brush BorderRightBrush
		{
			get { return borderRightBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isBorderRightSet;
		public bool IsBorderRightSet
		{
			get { return isBorderRightSet; }
		}

		Measure borderRightSize;
		public Measure BorderRightSize
		{
			get { return borderRightSize; }
			set { throw new InvalidOperationException(); }
		}

		DashStyle borderRightStyle;
		public DashStyle BorderRightStyle
		{
			get { return borderRightStyle; }
			set { throw new InvalidOperationException(); }
		}

		Brush borderBottomBrush;
		public Brush BorderBottomBrush
		{
			get { return borderBottomBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isBorderBottomSet;
		public bool IsBorderBottomSet
		{
			get { return isBorderBottomSet; }
		}

		Measure borderBottomSize;
		public Measure BorderBottomSize
		{
			get { return borderBottomSize; }
			set { throw new InvalidOperationException(); }
		}

		DashStyle borderBottomStyle;
		public DashStyle BorderBottomStyle
		{
			get { return borderBottomStyle; }
			set { throw new InvalidOperationException(); }
		}

		Brush primaryDiagonalBrush;
		public Brush PrimaryDiagonalBrush
		{
			get { return primaryDiagonalBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isPrimaryDiagonalSet;
		public bool IsPrimaryDiagonalSet
		{
			get { return isPrimaryDiagonalSet; }
		}

		Measure primaryDiagonalSize;
		public Measure PrimaryDiagonalSize
		{
			get { return primaryDiagonalSize; }
			set { throw new InvalidOperationException(); }
		}

		DashStyle primaryDiagonalStyle;
		public DashStyle PrimaryDiagonalStyle
		{
			get { return primaryDiagonalStyle; }
			set { throw new InvalidOperationException(); }
		}

		Brush secondaryDiagonalBrush;
		public Brush SecondaryDiagonalBrush
		{
			get { return secondaryDiagonalBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isSecondaryDiagonalSet;
		public bool IsSecondaryDiagonalSet
		{
			get { return isSecondaryDiagonalSet; }
		}

		Measure secondaryDiagonalSize;
		public Measure SecondaryDiagonalSize
		{
			get { return secondaryDiagonalSize; }
			set { throw new InvalidOperationException(); }
		}

		DashStyle secondaryDiagonalStyle;
		public DashStyle SecondaryDiagonalStyle
		{
			get { return secondaryDiagonalStyle; }
			set { throw new InvalidOperationException(); }
		}

		string format;
		public string Format
		{
			get { return format; }
			set { throw new InvalidOperationException(); }
		}

		string fontName;
		public string FontName
		{
			get { return fontName; }
			set { throw new InvalidOperationException(); }
		}

		double? fontSize;
		public double? FontSize
		{
			get { return fontSize; }
			set { throw new InvalidOperationException(); }
		}

		bool? fontBold;
		public bool? FontBold
		{
			get { return fontBold; }
			set { throw new InvalidOperationException(); }
		}

		bool? fontItalic;
		public bool? FontItalic
		{
			get { return fontItalic; }
			set { throw new InvalidOperationException(); }
		}

		bool? fontUnderline;
		public bool? FontUnderline
		{
			get { return fontUnderline; }
			set { throw new InvalidOperationException(); }
		}

		bool? fontStrikeout;
		public bool? FontStrikeout
		{
			get { return fontStrikeout; }
			set { throw new InvalidOperationException(); }
		}

		Brush textBrush;
		public Brush TextBrush
		{
			get { return textBrush; }
			set { throw new InvalidOperationException(); }
		}

		bool isTextBrushSet;
		public bool IsTextBrushSet
		{
			get { return isTextBrushSet; }
		}

		HorizontalAlignment? horizontalAlignment;
		public HorizontalAlignment? HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set { throw new InvalidOperationException(); }
		}

		VerticalAlignment? verticalAlignment;
		public VerticalAlignment? VerticalAlignment
		{
			get { return verticalAlignment; }
			set { throw new InvalidOperationException(); }
		}

		bool? wrapText;
		public bool? WrapText
		{
			get { return wrapText; }
			set { throw new InvalidOperationException(); }
		}

		Measure indent;
		public Measure Indent
		{
			get { return indent; }
			set { throw new InvalidOperationException(); }
		}

		Measure paddingLeft;
		public Measure PaddingLeft
		{
			get { return paddingLeft; }
			set { throw new InvalidOperationException(); }
		}

		Measure paddingTop;
		public Measure PaddingTop
		{
			get { return paddingTop; }
			set { throw new InvalidOperationException(); }
		}

		Measure paddingRight;
		public Measure PaddingRight
		{
			get { return paddingRight; }
			set { throw new InvalidOperationException(); }
		}

		Measure paddingBottom;
		public Measure PaddingBottom
		{
			get { return paddingBottom; }
			set { throw new InvalidOperationException(); }
		}

		/// <summary>
		/// Validation is not merged: the first style in the list with a validation supplies it, and
		/// conditional formats and the default style are not consulted.
		/// </summary>
		public IValidation Validation 
		{
            get 
            {
                foreach (IStyle s in styles)
                    if (s.Validation != null)
                        return s.Validation;

                return null;
            }
		}

        /// <summary>
        /// Conditional formats are already folded into the merged values, so the collection itself
        /// is not exposed.
        /// </summary>
        public IConditionalFormatCollection ConditionalFormats
		{
			get { throw new InvalidOperationException(); }
		}
    }

    /// <summary>
    /// Drives resizing or moving of an object through one of its handles. The press point is
    /// remembered on mouse down, a ResizeDelta for the whole selection is created on the first move
    /// away from it, and on release the delta is either accepted or reverted. A left click without
    /// a drag selects the shape under the pointer.
    /// </summary>
    internal class ObjectResizeInteraction : MouseInteraction
    {
        /// <summary>
        /// The handle index chooses the kind of resize, as mapped in GetCursorHint.
        /// </summary>
        protected internal ObjectResizeInteraction(WorkbookView interactor, WorksheetView view, InteractiveObject reference,
                                   int handleIndex)
            : base(interactor, view)
		{
            r = reference;
            this.handleInd = handleIndex;
		}

        protected internal override void MouseDown(Point pt, MouseButton b)
        {
            base.MouseDown(pt, b);
            // Only the first press of a gesture is recorded; later presses are ignored until
            // MouseUp clears pressInfo.
            if (!pressInfo.HasValue)
            {
                pressInfo = pt;
                btnInfo = b;
            }
        }

        protected internal override void MouseMove(Point pt)
        {
            base.MouseMove(pt);
            if (!IsInteracting) return;
            // The delta is created lazily, on the first move to a point other than the press
            // point.
            if (delta == null && pressInfo.HasValue
                && pt != pressInfo.Value)
            {
                // Checks the live Mouse state of the pressed button, not the event, so the move
                // starts a drag only while that button is still held.
                if (IsMouseDown(btnInfo))
                {
                    // An unselected object is selected first, using the press point; if selection
                    // is refused, the next check stops the drag.
                    if (!View.Selection.ContainsObject(r))
                        SelectObject(r, pressInfo.Value);

                    if (!View.Selection.ContainsObject(r)) return;
                    // The delta covers every selected object, not just the one whose handle was
                    // grabbed.
                    delta = new ResizeDelta(View, WorksheetView, r,
                        View.Selection.Objects, handleInd);

                    // Shift is read once, when the drag starts, to decide whether proportions are
                    // kept.
                    delta.KeepRatio = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
                    bool hasResize = delta.Init(pressInfo.Value);

                    // When Init reports nothing to resize, or the delta is already obsolete, the
                    // interaction ends without applying anything.
                    if (delta.IsObsolete() || !hasResize)
                    {
                        EndInteraction();
                        delta = null;
                        return;
                    }
                }
            }

            if (delta != null)
            {
                // Checked again on each move, so a delta that becomes obsolete mid-drag ends the
                // interaction instead of being applied.
                if (delta.IsObsolete())
                {
                    EndInteraction();
                    delta = null;
                    return;
                }
                delta.Apply(pt);
            }
        }

        /// <summary>
        /// Maps a button to its current state on the static Mouse class; unknown buttons count as
        /// not pressed.
        /// </summary>
        private bool IsMouseDown(MouseButton b)
        {
            switch (b)
            {
                case MouseButton.Left: return Mouse.LeftButton == MouseButtonState.Pressed;
                case MouseButton.Middle: return Mouse.MiddleButton == MouseButtonState.Pressed;
                case MouseButton.Right: return Mouse.RightButton == MouseButtonState.Pressed;
                case MouseButton.XButton1: return Mouse.XButton1 == MouseButtonState.Pressed;
                case MouseButton.XButton2: return Mouse.XButton2 == MouseButtonState.Pressed;
                default: return false;
            }
        }

        protected internal override void MouseUp(Point pt, MouseButton b)
        {
            base.MouseUp(pt, b);
            if (delta != null)
            {
                // The change is reverted when a different button is released, when the delta saw
                // no movement, or when the release point gives a zero delta; only otherwise is it
                // accepted.
                if (btnInfo != b || !delta.MouseMoved || !delta.IsNonZeroDelta(pt))
                    delta.Revert();
                else delta.Accept(pt);
                delta = null;
            }
            else if (b == MouseButton.Left)
                MouseClick(pt);

            // Cleared so that the next MouseDown records a fresh press point.
            pressInfo = null;
        }

        private void MouseClick(Point pt)
        {
            InteractiveObject obj = View.FindShape(pt.X, pt.Y);
            SelectObject(obj, pt);
        }

        private void SelectObject(InteractiveObject obj, Point pt)
        {
            // A null object skips the permission check and is passed straight to Toggle or Change.
            if (obj == null || View.AllowObjectSelection(obj, pt))
            {
                // With Ctrl held, the object's membership in the selection is toggled; otherwise
                // the selection is replaced.
                if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
                    View.Selection.Toggle(obj);
                else View.Selection.Change(obj);
            }
        }

        protected internal override CursorHint GetCursorHint(Point pt)
        {
            if (delta != null)
            {
                // While dragging, the delta's own cursor takes priority unless it returns
                // DontChange.
                CursorHint hint =
                    delta.GetCursorHint(pt);
                if (hint != CursorHint.DontChange)
                    return hint;
            }

            // Handles 0 and 2 use the diagonal cursor, 1 and 3 the counter-diagonal one, 4 and 6
            // vertical, 5 and 7 horizontal, and 8 the move cursor; any other index falls back to
            // the base hint.
            if(handleInd == 0 || handleInd == 2)
                return CursorHint.DiagonalResize;
            if (handleInd == 1 || handleInd == 3)
                return CursorHint.CounterDiagonalResize;
            if(handleInd == 4 || handleInd == 6)
                return CursorHint.VerticalResize;
            if (handleInd == 5 || handleInd == 7)
                return CursorHint.HorizontalResize;
            if (handleInd == 8)
                return CursorHint.Move;

            return base.GetCursorHint(pt);
        }

        protected internal override void Dispose()
        {
            // Disposing in the middle of a drag reverts the pending change instead of leaving it
            // half applied.
            if (delta != null)
            {
                delta.Revert();
                delta = null;
            }
            base.Dispose();
        }

        private Point? pressInfo;
        private MouseButton btnInfo;
        private ResizeDelta delta;
        private InteractiveObject r;
        private int handleInd;
    }

    internal static class NumericUtils
    {
        /// <summary>
        /// Shared tolerance for IsInteger and IsZero.
        /// </summary>
        public static readonly double DOUBLE_EPSILON = 1e-10;

        /// <summary>
        /// double.TryParse with AllowThousands accepts group separators in any position, so "1,2,3"
        /// parses as 123 under en-US rules; a successful parse is therefore checked again for where
        /// its separators fall. Currency group settings are used when the styles allow a currency
        /// symbol, and number group settings otherwise.
        /// </summary>
        public static bool TryParse(string input, NumberStyles numberStyles, IFormatProvider provider, out double dbl)
        {
            if (double.TryParse(input, numberStyles, provider, out dbl))
            {
                if ((numberStyles & NumberStyles.AllowCurrencySymbol) > 0)
                    return CheckCurrencyThousands(input, provider);
                else return CheckThousands(input, provider);
            }

            return false;
        }

        private static bool CheckCurrencyThousands(string input, IFormatProvider provider)
        {
            NumberFormatInfo fInfo = (NumberFormatInfo)provider.GetFormat(typeof(NumberFormatInfo));
            // Without number format info there is nothing to check against, so the parse is
            // accepted.
            if (fInfo == null)
                return true;

            return CheckArbitraryThousands(input, fInfo.CurrencyGroupSeparator, fInfo.CurrencyGroupSizes);
        }

        private static bool CheckThousands(string input, IFormatProvider provider)
        {
            NumberFormatInfo fInfo = (NumberFormatInfo)provider.GetFormat(typeof(NumberFormatInfo));
            if (fInfo == null)
                return true;

            return CheckArbitraryThousands(input, fInfo.NumberGroupSeparator, fInfo.NumberGroupSizes);
        }

        /// <summary>
        /// Scans digit runs. The first run before a separator may have any length, each later run
        /// ending at a separator or at the first other non-digit must have a length listed in the
        /// group sizes, and the scan accepts as soon as a run ends at something other than a
        /// separator. Example: "12,345.67" with sizes [3]: run "12" is free, run "345" ends at '.',
        /// has length 3, and the method returns true without looking at the fraction. "1,23,456"
        /// fails because the run "23" has length 2. Sizes are tested by membership, so [3,2]
        /// accepts groups of 2 or 3 in any order.
        /// </summary>
        private static bool CheckArbitraryThousands(string input, string sep, int[] arbitraryThousand)
        {
            bool firstPass = true;

            bool inNumber = false;
            bool inGroupingSymbols = false;

            int start = -1;

            int i = 0;
            int end = input.Length;

            while (i < end)
            {
                char c = input[i];
                bool isDigit = (c >= '0' && c <= '9');

                inGroupingSymbols = false;
                if (isDigit)
                {
                    if (start == -1)
                        start = i;

                    inNumber = true;
                }
                else
                {
                    // Tests whether the whole separator string starts at position i.
                    inGroupingSymbols = ArbitraryTestAtChar(input, i, sep, 0, sep.Length);

                    if (inNumber)
                    {
                        if (firstPass == false)
                        {
                            if (System.Array.IndexOf(arbitraryThousand, i - start) == -1)
                                return false;
                        }

                        if (inGroupingSymbols == false)
                            return true;

                        firstPass = false;
                    }
                    else if (inGroupingSymbols)
                        return false;

                    // Resets so that the next digit starts a new run.
                    start = -1;
                }

                i++;
            }

            // If we ended with GroupingSymbols we have bad group separation
            if (inGroupingSymbols)
                return false;


            // A run that reaches the end of the input is checked only if a separator came before
            // it, so "1,234" passes as 3 digits and plain "1234" needs no check.
            if (start != -1 && firstPass == false)
            {
                if (System.Array.IndexOf(arbitraryThousand, input.Length - start) == -1)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Compares length characters of charToTest, starting at startCmp, with input starting at
        /// start; fails when either string runs out first.
        /// </summary>
        private static bool ArbitraryTestAtChar(string input, int start, string charToTest, int startCmp, int length)
        {
            int stringLength = input.Length;
            int testLength = charToTest.Length;

            for (int i = 0; i < length; i++)
            {
                // If At the end of the string we won't get a match.
                if (start >= stringLength || startCmp >= testLength)
                    return false;

                // Check the values
                if (input[start] != charToTest[startCmp])
                    return false;

                start++;
                startCmp++;
            }

            return true;
        }


        /// <summary>
        /// Example: 2.00000000001 counts as an integer because it lies within 1e-10 of 2, while
        /// 2.001 does not.
        /// </summary>
        public static bool IsInteger(double dbl)
        {
            return Math.Abs(Math.Round(dbl) - dbl) < DOUBLE_EPSILON;
        }

        public static bool IsZero(double dbl)
        {
            return Math.Abs(dbl) < DOUBLE_EPSILON;
        }
    }

	/// <summary>
	/// A run of rows or columns at one outline level, with nested ranges kept in SubOutlines.
	/// </summary>
	internal class OutlineRange : IComparable<OutlineRange>
	{
		public OutlineRange(bool isRow, int start, int outlineLevel)
		{
			IsRow = isRow;
			Start = start;
			OutlineLevel = outlineLevel;
			SubOutlines = new List<OutlineRange>();
			// New ranges start as top level; End is not set here and stays 0 until assigned.
			IsTopLevel = true;
		}

		/// <summary>
		/// Sorts by Start ascending and, for equal starts, by End descending, so an enclosing range
		/// such as [2; 9] comes before a nested [2; 4].
		/// </summary>
		public int CompareTo(OutlineRange other)
		{
			if (Start == other.Start)
				return -End.CompareTo(other.End);

			return Start.CompareTo(other.Start);
		}

		public override string ToString()
		{
			// Produces text such as "[2; 9], lvl 1".
			return string.Format("[{0}; {1}], lvl {2}", Start, End, OutlineLevel);
		}

        public bool IsRow { get; private set; }
        public bool IsImplicit { get; set; }
        public bool IsTopLevel { get; set; }
        public int Start { get; private set; }
        public int End { get; set; }
        public int OutlineLevel { get; private set; }
        public List<OutlineRange> SubOutlines { get; private set; }
	}

	/// <summary>
	/// Stores only whether the zoom is vertical; it declares no mouse handlers, so all input
	/// handling comes from MouseInteraction.
	/// </summary>
	internal class ZoomInteraction : MouseInteraction
	{
		protected internal ZoomInteraction(WorkbookView interactor, WorksheetView view, bool isVertical)
            : base(interactor, view)
		{
			this.verticalZoom = isVertical;
		}

        private bool verticalZoom;
	}
}
