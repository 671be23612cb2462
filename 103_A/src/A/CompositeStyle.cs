/*
 * Resolves the effective formatting of one cell by layering several style objects into a single
 * read-only IStyle. The constructor drops null styles and calls Evaluate once. Evaluate first
 * merges the styles of every conditional format whose test passes for the cell, then the plain
 * styles in the order given, and finally TCA.BG. Merge only fills properties that are still null,
 * so the first source that supplies a value wins. The resolved values are fixed at construction
 * and every setter and reset method throws; only Validation and the instance HasConditionalFormats
 * read the component styles again on each call.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace A
{
	/* CompositeStyle is the implementation of IStyle that is used to apply multiple styles to a
	 * single cell and return an accurate value for IStyle properties when queried. */
	internal class CompositeStyle : IStyle
	{
		/// <summary>
		/// Worksheet passed to the constructor. Evaluate reads its Workbook to test conditions, and
		/// the Worksheet property returns it unchanged.
		/// </summary>
		private Worksheet worksheet;
		/// <summary>
		/// Non-null component styles in constructor order. Earlier entries take precedence in Merge
		/// and in Validation. Only the constructor adds to this list.
		/// </summary>
		private System.Collections.Generic.List<IStyle> styles;
		/// <summary>
		/// When false, Evaluate skips all conditional formats, and only the plain styles and TCA.BG
		/// contribute values.
		/// </summary>
		private bool evaluateConditions;
		/// <summary>
		/// Every resolved value starts as null, and Merge treats null as "not yet supplied". A
		/// source therefore cannot override an earlier value with null.
		/// </summary>
		private Brush background;
		/// <summary>
		/// Set in Evaluate before TCA.BG is merged. It is true only when a component style or a
		/// matching condition supplied the background; a background that comes only from TCA.BG
		/// leaves it false.
		/// </summary>
		private bool isBackgroundSet;
		private Brush borderLeftBrush;
		private bool isBorderLeftSet;
		/// <summary>
		/// Sizes and dash styles are resolved apart from the brush, so one border side may take its
		/// brush from one source and its size from another.
		/// </summary>
		private Measure borderLeftSize;
		private DashStyle borderLeftStyle;
		private Brush borderTopBrush;
		private bool isBorderTopSet;
		private Measure borderTopSize;
		private DashStyle borderTopStyle;
		private Brush borderRightBrush;
		private bool isBorderRightSet;
		private Measure borderRightSize;
		private DashStyle borderRightStyle;
		private Brush borderBottomBrush;
		private bool isBorderBottomSet;
		private Measure borderBottomSize;
		private DashStyle borderBottomStyle;
		private Brush primaryDiagonalBrush;
		private bool isPrimaryDiagonalSet;
		private Measure primaryDiagonalSize;
		private DashStyle primaryDiagonalStyle;
		private Brush secondaryDiagonalBrush;
		private bool isSecondaryDiagonalSet;
		private Measure secondaryDiagonalSize;
		private DashStyle secondaryDiagonalStyle;
		private string format;
		private string fontName;
		/// <summary>
		/// Nullable so that null can mean unset. An explicit value from an earlier source, for
		/// example FontBold false, blocks a later source's FontBold true.
		/// </summary>
		private double? fontSize;
		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontUnderline;
		private bool? fontStrikeout;
		private Brush textBrush;
		private bool isTextBrushSet;
		private HorizontalAlignment? horizontalAlignment;
		private VerticalAlignment? verticalAlignment;
		private bool? wrapText;
		private Measure indent;
		private Measure paddingLeft;
		private Measure paddingTop;
		private Measure paddingRight;
		private Measure paddingBottom;

		/// <summary>
		/// Same as the full constructor with evaluateConditions set to true, so matching
		/// conditional formats take part.
		/// </summary>
		public CompositeStyle(Worksheet worksheet, Cell cell, object context, params IStyle[] styles)
			: this(worksheet, true, cell, context, styles)
		{
		}

		/// <summary>
		/// Evaluate runs here, so cell and context are used only during construction and are not
		/// stored. Nothing in the class re-evaluates later.
		/// </summary>
		public CompositeStyle(Worksheet worksheet, bool evaluateConditions, Cell cell, object context, params IStyle[] styles)
		{
			this.worksheet = worksheet;
			this.styles = new System.Collections.Generic.List<IStyle>();

			// Null entries are skipped, so Merge and Validation never meet a null style from this
			// list.
			foreach (IStyle style in styles)
				if (style != null)
					this.styles.Add(style);

			this.evaluateConditions = evaluateConditions;
			Evaluate(cell, context);
		}

		/// <summary>
		/// Checks the given TCA instances. Returns true as soon as one has at least one conditional
		/// format, and false for an empty argument list.
		/// </summary>
		public static bool HasConditionalFormats(params TCA[] styles)
		{
			foreach (TCA style in styles)
				if (style.ConditionalFormats.Count > 0)
					return true;
			return false;
		}

		/// <summary>
		/// Asks the component styles rather than this object, whose own ConditionalFormats getter
		/// throws.
		/// </summary>
		public bool HasConditionalFormats()
		{
			foreach (IStyle style in styles)
				if (style.ConditionalFormats.Count() > 0)
					return true;
			return false;
		}

		/// <summary>
		/// The order of the merges sets precedence: matching conditions, then plain styles, then
		/// TCA.BG. For example, if a plain style gives a red background and a matching condition
		/// gives blue, the result is blue, because the condition's style is merged first.
		/// </summary>
		private void Evaluate(Cell cell, object context)
		{
			if (evaluateConditions)
			{
				foreach (IStyle style in styles)
				{
					foreach (WCA condition in style.ConditionalFormats)
					{
						// Every condition that passes has its style merged. Among the matches,
						// earlier styles in the list and earlier conditions within a style win.
						if (condition.XA(worksheet.Workbook, cell, context))
							Merge(condition.Style);
					}
				}
			}

			// The plain styles are merged after the conditions, so they only fill properties that
			// no matching condition set.
			foreach (IStyle style in styles)
				Merge(style);

			// To determine which of the following properties must be returned as
			// exclusively set by this cell's style, we determine if any of the
			// styles has a value for each property
			isBackgroundSet = background != null;
			// Each border flag depends on the brush alone. A side with a size or dash style but no
			// brush from the cell's own styles still reports false.
			isBorderLeftSet = borderLeftBrush != null;
			isBorderTopSet = borderTopBrush != null;
			isBorderRightSet = borderRightBrush != null;
			isBorderBottomSet = borderBottomBrush != null;
			isPrimaryDiagonalSet = primaryDiagonalBrush != null;
			isSecondaryDiagonalSet = secondaryDiagonalBrush != null;

			isTextBrushSet = textBrush != null;

			/* Fill in the blanks. */
			Merge(TCA.BG);
		}

		/// <summary>
		/// Copies each property from style only where the matching field is still null, so each
		/// call can add values but never replace one. Example: after a style with FontSize 12 and
		/// no FontName, merging a style with FontSize 10 and a FontName keeps 12 and takes the
		/// name.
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

			// Format uses the same first-non-null rule as every other property here.
			if (format == null)
				format = style.Format;

			if (fontName == null)
				fontName = style.FontName;
			if (fontSize == null)
				fontSize = style.FontSize;
			if (fontBold == null)
				fontBold = style.FontBold;
			if (fontItalic == null)
				fontItalic = style.FontItalic;
			if (fontUnderline == null)
				fontUnderline = style.FontUnderline;
			if (fontStrikeout == null)
				fontStrikeout = style.FontStrikeout;
			if (textBrush == null)
				textBrush = style.TextBrush;

			// The alignments are nullable, so null means "not yet supplied" and any set enum value
			// blocks later sources.
			if (horizontalAlignment == null)
				horizontalAlignment = style.HorizontalAlignment;
			if (verticalAlignment == null)
				verticalAlignment = style.VerticalAlignment;
			
			if (wrapText == null)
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
		/// The composite is read-only. All three reset methods throw InvalidOperationException
		/// whatever the state.
		/// </summary>
		public void Reset()
		{
			throw new InvalidOperationException(ERZ.U(43219));
		}

		public void ResetValidation()
		{
			throw new InvalidOperationException(ERZ.U(43219));
		}

		public void ResetConditionalFormats()
		{
			throw new InvalidOperationException(ERZ.U(43219));
		}

		public Worksheet Worksheet
		{
			get
			{
				return worksheet;
			}
		}

		/// <summary>
		/// A composite has no Id or Index of its own. Both getters and both setters throw.
		/// </summary>
		public int Id
		{
			get
			{
				throw new InvalidOperationException(ERZ.U(43280));
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public int Index
		{
			get
			{
				throw new InvalidOperationException(ERZ.U(43343));
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		/// <summary>
		/// After Evaluate this is null only if no matching condition, no component style and not
		/// TCA.BG supplied a background.
		/// </summary>
		public Brush Background
		{
			get
			{
				return background;
			}
			// Every property setter throws InvalidOperationException. Values can only come from
			// the styles given to the constructor.
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		/// <summary>
		/// Lets callers tell a background that came from the cell's own styles or conditions from
		/// one that came only from TCA.BG.
		/// </summary>
		public bool IsBackgroundSet
		{
			get
			{
				return isBackgroundSet;
			}
		}

		public Brush BorderLeftBrush
		{
			get
			{
				return borderLeftBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool IsBorderLeftSet
		{
			get
			{
				return isBorderLeftSet;
			}
		}

		public Measure BorderLeftSize
		{
			get
			{
				return borderLeftSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public DashStyle BorderLeftStyle
		{
			get
			{
				return borderLeftStyle;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Brush BorderTopBrush
		{
			get
			{
				return borderTopBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool IsBorderTopSet
		{
			get
			{
				return isBorderTopSet;
			}
		}

		public Measure BorderTopSize
		{
			get
			{
				return borderTopSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public DashStyle BorderTopStyle
		{
			get
			{
				return borderTopStyle;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Brush BorderRightBrush
		{
			get
			{
				return borderRightBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool IsBorderRightSet
		{
			get
			{
				return isBorderRightSet;
			}
		}

		public Measure BorderRightSize
		{
			get
			{
				return borderRightSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public DashStyle BorderRightStyle
		{
			get
			{
				return borderRightStyle;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Brush BorderBottomBrush
		{
			get
			{
				return borderBottomBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool IsBorderBottomSet
		{
			get
			{
				return isBorderBottomSet;
			}
		}

		public Measure BorderBottomSize
		{
			get
			{
				return borderBottomSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public DashStyle BorderBottomStyle
		{
			get
			{
				return borderBottomStyle;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		/// <summary>
		/// Diagonals follow the same rules as the four border sides, including a Set flag that
		/// depends on the brush only.
		/// </summary>
		public Brush PrimaryDiagonalBrush
		{
			get
			{
				return primaryDiagonalBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool IsPrimaryDiagonalSet
		{
			get
			{
				return isPrimaryDiagonalSet;
			}
		}

		public Measure PrimaryDiagonalSize
		{
			get
			{
				return primaryDiagonalSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public DashStyle PrimaryDiagonalStyle
		{
			get
			{
				return primaryDiagonalStyle;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Brush SecondaryDiagonalBrush
		{
			get
			{
				return secondaryDiagonalBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool IsSecondaryDiagonalSet
		{
			get
			{
				return isSecondaryDiagonalSet;
			}
		}

		public Measure SecondaryDiagonalSize
		{
			get
			{
				return secondaryDiagonalSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public DashStyle SecondaryDiagonalStyle
		{
			get
			{
				return secondaryDiagonalStyle;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public string Format
		{
			get
			{
				return format;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public string FontName
		{
			get
			{
				return fontName;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public double? FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool? FontBold
		{
			get
			{
				return fontBold;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool? FontItalic
		{
			get
			{
				return fontItalic;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool? FontUnderline
		{
			get
			{
				return fontUnderline;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool? FontStrikeout
		{
			get
			{
				return fontStrikeout;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Brush TextBrush
		{
			get
			{
				return textBrush;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		/// <summary>
		/// True only when the text brush came from a component style or a matching condition, not
		/// from TCA.BG.
		/// </summary>
		public bool IsTextBrushSet
		{
			get
			{
				return isTextBrushSet;
			}
		}

		public HorizontalAlignment? HorizontalAlignment
		{
			get
			{
				return horizontalAlignment;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public VerticalAlignment? VerticalAlignment
		{
			get
			{
				return verticalAlignment;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public bool? WrapText
		{
			get
			{
				return wrapText;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Measure Indent
		{
			get
			{
				return indent;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Measure PaddingLeft
		{
			get
			{
				return paddingLeft;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Measure PaddingTop
		{
			get
			{
				return paddingTop;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Measure PaddingRight
		{
			get
			{
				return paddingRight;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		public Measure PaddingBottom
		{
			get
			{
				return paddingBottom;
			}
			set
			{
				throw new InvalidOperationException(ERZ.U(43219));
			}
		}

		/// <summary>
		/// Not merged in Evaluate but searched on every read. Returns the first non-null validation
		/// in list order, or null. Styles of conditional formats are not consulted.
		/// </summary>
		public IValidation Validation
		{
			get
			{
				foreach (IStyle style in styles)
					if (style.Validation != null)
						return style.Validation;

				return null;
			}
		}

		/// <summary>
		/// Always throws; the instance HasConditionalFormats answers from the component styles
		/// instead.
		/// </summary>
		public IConditionalFormatCollection ConditionalFormats
		{
			get
			{
				throw new InvalidOperationException(ERZ.U(43412));
			}
		}
	}
}
