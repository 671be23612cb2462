/*
 * Merges several cell styles into one read-only IStyle for a single cell and value, working out
 * each property once at construction. The constructor drops null styles and calls
 * SelectProperties. That method first lets the styles of matching conditional formats claim
 * properties, then the given styles in order. It records which brushes came from those sources,
 * and finally fills the rest from Style.DefaultStyle. For every property the first non-null value
 * wins, so earlier sources override later ones. Getters return the stored values, while every
 * setter, Id, Index, ConditionalFormats and the Reset methods throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Each instance is a snapshot: nothing is recomputed if a source style, the cell or the value
	/// changes later, so a new MixedStyle must be built to see such a change.
	/// </summary>
	internal class MixedStyle : IStyle
	{
		/// <summary>
		/// Convenience overload that always evaluates the conditional formats of the given styles.
		/// </summary>
		public MixedStyle(Worksheet worksheet, Cell cell, object cellValue, params IStyle[] styles)
			: this(worksheet, true, cell, cellValue, styles)
		{
		}

		/// <summary>
		/// The styles array itself must not be null, since it is enumerated directly. The worksheet
		/// must be non-null whenever conditional formats are included and any source has one,
		/// because each Check receives worksheet.Workbook.
		/// </summary>
		public MixedStyle(Worksheet worksheet, bool includeConditionalFormats, Cell cell, object cellValue, params IStyle[] styles)
		{
			this.worksheet = worksheet;
			this.styles = new List<IStyle>();
			// The array order is the priority order, and null entries are skipped so the merge
			// loops need no null checks.
			foreach (IStyle style in styles)
			{
				if (style != null)
					this.styles.Add(style);
			}
			this.includeConditionalFormats = includeConditionalFormats;
			// Must run after styles and includeConditionalFormats are assigned, because
			// SelectProperties reads both.
			SelectProperties(cell, cellValue);
		}

		/// <summary>
		/// Works on concrete Style objects and returns true as soon as one has at least one
		/// conditional format; an empty array gives false and a null element would throw on its
		/// ConditionalFormats access.
		/// </summary>
		public static bool HasConditionalFormats(params Style[] styles)
		{
			foreach (Style style in styles)
			{
				if (style.ConditionalFormats.Count > 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same test over the null-free source list; a MixedStyle among the sources would throw
		/// here, because its own ConditionalFormats getter throws.
		/// </summary>
		public bool HasConditionalFormats()
		{
			foreach (IStyle style in this.styles)
				if (style.ConditionalFormats.Count() > 0)
					return true;

			return false;
		}

		/// <summary>
		/// Example: sources are A and B, A.FontBold is null, B.FontBold is true, and a conditional
		/// format on A matches with FontBold false. The conditional pass sets fontBold to false
		/// first, so B's true is ignored and FontBold returns false. Without that match, A leaves
		/// it null and B supplies true.
		/// </summary>
		private void SelectProperties(Cell cell, object cellValue)
		{
			// When this is false, the sources' ConditionalFormats are not read at all during
			// merging.
			if (this.includeConditionalFormats)
			{
				foreach (IStyle st in this.styles)
				{
					// Every matching format contributes, not only the first; formats of earlier
					// styles, and earlier formats within one style, take precedence because they
					// fill the fields first.
					foreach (ConditionalFormat condFormat in st.ConditionalFormats)
					{
						if (condFormat.Check(this.worksheet.Workbook, cell, cellValue))
						{
							SelectProperties(condFormat.Style);
						}
					}
				}
			}

			// Plain style values are applied after all conditional ones, so a matching condition
			// overrides a value set directly on any source style.
			foreach (IStyle style in this.styles)
			{
				SelectProperties(style);
			}

			// These flags are taken before defaults are applied, so they tell whether a brush came
			// from a source style or a matching condition rather than from Style.DefaultStyle.
			// Only brushes are tracked; border sizes and dash styles have no flag.
			this.isBackgroundSet = this.back != null;
			this.isBorderLeftSet = this.borderLeftBrush != null;
			this.isBorderTopSet = this.borderTopBrush != null;
			this.isBorderRightSet = this.borderRightBrush != null;
			this.isBorderBottomSet = this.borderBottomBrush != null;
			this.isPrimaryDiagonalSet = this.primaryDiagonalBrush != null;
			this.isSecondaryDiagonalSet = this.secondaryDiagonalBrush != null;
			this.isTextBrushSet = this.textBrush != null;

			// set defaults to those properties that have no value set
			SelectProperties(Style.DefaultStyle);
		}

		/// <summary>
		/// Fills each still-null field from the given style and leaves already chosen ones
		/// untouched, which gives first-wins priority across repeated calls. Every field is a
		/// reference or Nullable type so this test works, and a property the style leaves null
		/// stays open for the next source.
		/// </summary>
		private void SelectProperties(IStyle style)
		{
			if (this.back == null) this.back = style.Background;
			if (this.borderLeftBrush == null) this.borderLeftBrush = style.BorderLeftBrush;
			if (this.borderLeftSize == null) this.borderLeftSize = style.BorderLeftSize;
			if (this.borderLeftStyle == null) this.borderLeftStyle = style.BorderLeftStyle;
			if (this.borderTopBrush == null) this.borderTopBrush = style.BorderTopBrush;
			if (this.borderTopSize == null) this.borderTopSize = style.BorderTopSize;
			if (this.borderTopStyle == null) this.borderTopStyle = style.BorderTopStyle;
			if (this.borderRightBrush == null) this.borderRightBrush = style.BorderRightBrush;
			if (this.borderRightSize == null) this.borderRightSize = style.BorderRightSize;
			if (this.borderRightStyle == null) this.borderRightStyle = style.BorderRightStyle;
			if (this.borderBottomBrush == null) this.borderBottomBrush = style.BorderBottomBrush;
			if (this.borderBottomSize == null) this.borderBottomSize = style.BorderBottomSize;
			if (this.borderBottomStyle == null) this.borderBottomStyle = style.BorderBottomStyle;
			if (this.primaryDiagonalBrush == null) this.primaryDiagonalBrush = style.PrimaryDiagonalBrush;
			if (this.primaryDiagonalSize == null) this.primaryDiagonalSize = style.PrimaryDiagonalSize;
			if (this.primaryDiagonalStyle == null) this.primaryDiagonalStyle = style.PrimaryDiagonalStyle;
			if (this.secondaryDiagonalBrush == null) this.secondaryDiagonalBrush = style.SecondaryDiagonalBrush;
			if (this.secondaryDiagonalSize == null) this.secondaryDiagonalSize = style.SecondaryDiagonalSize;
			if (this.secondaryDiagonalStyle == null) this.secondaryDiagonalStyle = style.SecondaryDiagonalStyle;
			if (this.fmt == null) this.fmt = style.Format;
			if (this.fontName == null) this.fontName = style.FontName;
			if (this.fontSize == null) this.fontSize = style.FontSize;
			if (this.fontBold == null) this.fontBold = style.FontBold;
			if (this.fontItalic == null) this.fontItalic = style.FontItalic;
			if (this.fontUnderline == null) this.fontUnderline = style.FontUnderline;
			if (this.fontStrikeout == null) this.fontStrikeout = style.FontStrikeout;
			if (this.textBrush == null) this.textBrush = style.TextBrush;
			if (this.halign == null) this.halign = style.HorizontalAlignment;
			if (this.valign == null) this.valign = style.VerticalAlignment;
			if (this.wrapText == null) this.wrapText = style.WrapText;
			if (this.indent == null) this.indent = style.Indent;
			if (this.paddingLeft == null) this.paddingLeft = style.PaddingLeft;
			if (this.paddingTop == null) this.paddingTop = style.PaddingTop;
			if (this.paddingRight == null) this.paddingRight = style.PaddingRight;
			if (this.paddingBottom == null) this.paddingBottom = style.PaddingBottom;
		}

		/// <summary>
		/// The merged style is read-only: the reset operations, like every setter, throw with the
		/// BadMixedStyle resource message.
		/// </summary>
		public void Reset()
		{
			throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle"));
		}

		public void ResetValidation()
		{
			throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle"));
		}

		public void ResetConditionalFormats()
		{
			throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle"));
		}

		#region IStyle implementation

		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		/// <summary>
		/// Unlike the value properties, even reading Id or Index throws, so a MixedStyle cannot be
		/// used where a stored style's identity is needed.
		/// </summary>
		public int Id
		{
			get { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public int Index
		{
			get { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		/// <summary>
		/// The returned brush may come from Style.DefaultStyle; IsBackgroundSet tells whether a
		/// source supplied it.
		/// </summary>
		public System.Windows.Media.Brush Background
		{
			get { return this.back; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		/// <summary>
		/// True only if a source style or matching conditional format gave a non-null background
		/// brush.
		/// </summary>
		public bool IsBackgroundSet
		{
			get { return this.isBackgroundSet; }
		}

		public System.Windows.Media.Brush BorderLeftBrush
		{
			get { return this.borderLeftBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		/// <summary>
		/// Reflects only BorderLeftBrush; a source that sets just the size or dash style leaves
		/// this false.
		/// </summary>
		public bool IsBorderLeftSet
		{
			get { return this.isBorderLeftSet; }
		}

		public Measure BorderLeftSize
		{
			get { return this.borderLeftSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.DashStyle BorderLeftStyle
		{
			get { return this.borderLeftStyle; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.Brush BorderTopBrush
		{
			get { return this.borderTopBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool IsBorderTopSet
		{
			get { return this.isBorderTopSet; }
		}

		public Measure BorderTopSize
		{
			get { return this.borderTopSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.DashStyle BorderTopStyle
		{
			get { return this.borderTopStyle; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.Brush BorderRightBrush
		{
			get { return this.borderRightBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool IsBorderRightSet
		{
			get { return this.isBorderRightSet; }
		}

		public Measure BorderRightSize
		{
			get { return this.borderRightSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.DashStyle BorderRightStyle
		{
			get { return this.borderRightStyle; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.Brush BorderBottomBrush
		{
			get { return this.borderBottomBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool IsBorderBottomSet
		{
			get { return this.isBorderBottomSet; }
		}

		public Measure BorderBottomSize
		{
			get { return this.borderBottomSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.DashStyle BorderBottomStyle
		{
			get { return this.borderBottomStyle; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.Brush PrimaryDiagonalBrush
		{
			get { return this.primaryDiagonalBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool IsPrimaryDiagonalSet
		{
			get { return this.isPrimaryDiagonalSet; }
		}

		public Measure PrimaryDiagonalSize
		{
			get { return this.primaryDiagonalSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.DashStyle PrimaryDiagonalStyle
		{
			get { return this.primaryDiagonalStyle; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.Brush SecondaryDiagonalBrush
		{
			get { return this.secondaryDiagonalBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool IsSecondaryDiagonalSet
		{
			get { return this.isSecondaryDiagonalSet; }
		}

		public Measure SecondaryDiagonalSize
		{
			get { return this.secondaryDiagonalSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.DashStyle SecondaryDiagonalStyle
		{
			get { return this.secondaryDiagonalStyle; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		/// <summary>
		/// Format, font, alignment and padding values have no matching set-flag, so whether they
		/// came from the defaults cannot be told from outside.
		/// </summary>
		public string Format
		{
			get { return this.fmt; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public string FontName
		{
			get { return this.fontName; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public double? FontSize
		{
			get { return this.fontSize; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool? FontBold
		{
			get { return this.fontBold; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool? FontItalic
		{
			get { return this.fontItalic; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool? FontUnderline
		{
			get { return this.fontUnderline; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool? FontStrikeout
		{
			get { return this.fontStrikeout; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public System.Windows.Media.Brush TextBrush
		{
			get { return this.textBrush; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		/// <summary>
		/// Tracked like the border brushes: true only when TextBrush came from a source or a
		/// matching condition.
		/// </summary>
		public bool IsTextBrushSet
		{
			get { return this.isTextBrushSet; }
		}

		public HorizontalAlignment? HorizontalAlignment
		{
			get { return this.halign; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public VerticalAlignment? VerticalAlignment
		{
			get { return this.valign; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public bool? WrapText
		{
			get { return this.wrapText; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public Measure Indent
		{
			get { return this.indent; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public Measure PaddingLeft
		{
			get { return this.paddingLeft; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public Measure PaddingTop
		{
			get { return this.paddingTop; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public Measure PaddingRight
		{
			get { return this.paddingRight; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		public Measure PaddingBottom
		{
			get { return this.paddingBottom; }
			set { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		/// <summary>
		/// Returns the first non-null Validation in source order, or null if none has one.
		/// Conditional formats and Style.DefaultStyle are not consulted, and the value is looked up
		/// on every read rather than stored.
		/// </summary>
		public IValidation Validation
		{
			get
			{
				foreach (IStyle style in this.styles)
				{
					if (style.Validation != null)
						return style.Validation;
				}

				return null;
			}
		}

		/// <summary>
		/// Throws, so code that walks a style's conditional formats cannot be given a MixedStyle.
		/// </summary>
		public IConditionalFormatCollection ConditionalFormats
		{
			get { throw new InvalidOperationException(IxvoTran.Spreadsheet.Wpf.Resources.GetString("BadMixedStyle")); }
		}

		#endregion

		/// <summary>
		/// Used by the Worksheet property and to supply the workbook to conditional format checks.
		/// </summary>
		private Worksheet worksheet;
		/// <summary>
		/// Non-null sources in priority order.
		/// </summary>
		private List<IStyle> styles;
		private bool includeConditionalFormats;

		/// <summary>
		/// During SelectProperties a null field means no source has supplied a value yet; after
		/// construction it means even the default style left it null.
		/// </summary>
		private System.Windows.Media.Brush back;
		/// <summary>
		/// Fixed at construction, before defaults are applied.
		/// </summary>
		private bool isBackgroundSet;
		private System.Windows.Media.Brush borderLeftBrush;
		private bool isBorderLeftSet;
		private Measure borderLeftSize;
		private System.Windows.Media.DashStyle borderLeftStyle;
		private System.Windows.Media.Brush borderTopBrush;
		private bool isBorderTopSet;
		private Measure borderTopSize;
		private System.Windows.Media.DashStyle borderTopStyle;
		private System.Windows.Media.Brush borderRightBrush;
		private bool isBorderRightSet;
		private Measure borderRightSize;
		private System.Windows.Media.DashStyle borderRightStyle;
		private System.Windows.Media.Brush borderBottomBrush;
		private bool isBorderBottomSet;
		private Measure borderBottomSize;
		private System.Windows.Media.DashStyle borderBottomStyle;
		private System.Windows.Media.Brush primaryDiagonalBrush;
		private bool isPrimaryDiagonalSet;
		private Measure primaryDiagonalSize;
		private System.Windows.Media.DashStyle primaryDiagonalStyle;
		private System.Windows.Media.Brush secondaryDiagonalBrush;
		private bool isSecondaryDiagonalSet;
		private Measure secondaryDiagonalSize;
		private System.Windows.Media.DashStyle secondaryDiagonalStyle;
		private string fmt;
		private string fontName;
		private double? fontSize;
		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontUnderline;
		private bool? fontStrikeout;
		private System.Windows.Media.Brush textBrush;
		private bool isTextBrushSet;
		private HorizontalAlignment? halign;
		private VerticalAlignment? valign;
		private bool? wrapText;
		private Measure indent;
		private Measure paddingLeft;
		private Measure paddingTop;
		private Measure paddingRight;
		private Measure paddingBottom;
	}
}
