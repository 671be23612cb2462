/*
 * Holds one complete set of cell formatting values: background, four borders and two diagonals
 * (each as brush, size and dash style), number format, font, text brush, alignment, wrapping,
 * indent, padding, validation and conditional formats. Every setter except Index compares the new
 * value with the stored one and, only on a real change, raises PropertyValueChanged with the old
 * and new values, unless notifications are suspended. A null or valueless field means the style
 * sets nothing for that property, which is what IsEmpty tests and Reset restores. The copy
 * constructor backs Clone and CloneFor, and Equals and GetHashCode compare styles by their
 * formatting values rather than by identity.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace A
{
	internal class CellStyle : IxvoTran.Spreadsheet.Wpf.IStyle, IEquatable<CellStyle>, IxvoTran.Spreadsheet.Wpf.INotifyPropertyValueChanged, ICloneable
	{
		/// <summary>
		/// Shared baseline style built once by the static constructor. It has every formatting
		/// property filled in and no worksheet.
		/// </summary>
		public static CellStyle Default;

		/// <summary>
		/// Position slot that callers read and write freely. Its setter raises no change
		/// notification, and Equals and GetHashCode ignore it.
		/// </summary>
		private int index;

		/// <summary>
		/// Owning worksheet. It is fixed at construction, null for Default, and passed on to the
		/// conditional-format collection and to any copied validation.
		/// </summary>
		private IxvoTran.Spreadsheet.Wpf.Worksheet worksheet;

		/// <summary>
		/// A plain flag, not a counter: one ResumeNotifications call re-enables events no matter
		/// how many Suspend calls came before it.
		/// </summary>
		private bool notificationsSuspended;

		/// <summary>
		/// Created in the constructor and never replaced, so it is never null. Equals, GetHashCode
		/// and IsEmpty read its Count without checking.
		/// </summary>
		private XKK conditionalFormats;

		private string name;

		private int id;

		private Brush background;

		private Brush borderLeftBrush;

		private IxvoTran.Spreadsheet.Wpf.Measure borderLeftSize;

		private DashStyle borderLeftStyle;

		private Brush borderTopBrush;

		private IxvoTran.Spreadsheet.Wpf.Measure borderTopSize;

		private DashStyle borderTopStyle;

		private Brush borderRightBrush;

		private IxvoTran.Spreadsheet.Wpf.Measure borderRightSize;

		private DashStyle borderRightStyle;

		private Brush borderBottomBrush;

		private IxvoTran.Spreadsheet.Wpf.Measure borderBottomSize;

		private DashStyle borderBottomStyle;

		private Brush primaryDiagonalBrush;

		private IxvoTran.Spreadsheet.Wpf.Measure primaryDiagonalSize;

		private DashStyle primaryDiagonalStyle;

		private Brush secondaryDiagonalBrush;

		private IxvoTran.Spreadsheet.Wpf.Measure secondaryDiagonalSize;

		private DashStyle secondaryDiagonalStyle;

		private string format;

		private string fontName;

		private double? fontSize;

		private bool? fontBold;

		private bool? fontItalic;

		private bool? fontUnderline;

		private bool? fontStrikeout;

		private Brush textBrush;

		private IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? horizontalAlignment;

		private IxvoTran.Spreadsheet.Wpf.VerticalAlignment? verticalAlignment;

		private bool? wrapText;

		private IxvoTran.Spreadsheet.Wpf.Measure indent;

		private IxvoTran.Spreadsheet.Wpf.Measure paddingLeft;

		private IxvoTran.Spreadsheet.Wpf.Measure paddingTop;

		private IxvoTran.Spreadsheet.Wpf.Measure paddingRight;

		private IxvoTran.Spreadsheet.Wpf.Measure paddingBottom;

		private IxvoTran.Spreadsheet.Wpf.IValidation validation;

		/// <summary>
		/// Backing delegate for PropertyValueChanged. It is updated only through the lock-free add
		/// and remove accessors at the end of the class.
		/// </summary>
		private EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> propertyValueChanged;

		public IxvoTran.Spreadsheet.Wpf.Worksheet Worksheet => worksheet;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// String == compares contents, so assigning an equal string raises no event. Null
				// to null is also no change.
				if (!(name == value))
				{
					object oldValue = name;
					name = value;
					RaisePropertyValueChanged(PTK.P(14544), oldValue, value);
				}
			}
		}

		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				// Id raises a change event like the formatting properties, but Equals and
				// GetHashCode leave it out.
				if (id != value)
				{
					object oldValue = id;
					id = value;
					RaisePropertyValueChanged(PTK.P(18623), oldValue, value);
				}
			}
		}

		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				// No equality check and no event, unlike every other settable property here.
				index = value;
			}
		}

		public Brush Background
		{
			get
			{
				return background;
			}
			set
			{
				// Brushes are compared with !=, which for WPF brushes means by reference. A new
				// brush with the same color therefore still counts as a change and raises the
				// event.
				if (background != value)
				{
					object oldValue = background;
					background = value;
					RaisePropertyValueChanged(PTK.P(35277), oldValue, value);
				}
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
				if (borderLeftBrush != value)
				{
					object oldValue = borderLeftBrush;
					borderLeftBrush = value;
					RaisePropertyValueChanged(PTK.P(35298), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure BorderLeftSize
		{
			get
			{
				return borderLeftSize;
			}
			set
			{
				// Measure values go through object.Equals, so two distinct Measure instances that
				// compare equal raise no event. Either side may be null.
				if (!object.Equals(borderLeftSize, value))
				{
					object oldValue = borderLeftSize;
					borderLeftSize = value;
					RaisePropertyValueChanged(PTK.P(35329), oldValue, value);
				}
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
				// Dash styles, like brushes, are compared by reference with !=.
				if (borderLeftStyle != value)
				{
					object oldValue = borderLeftStyle;
					borderLeftStyle = value;
					RaisePropertyValueChanged(PTK.P(35358), oldValue, value);
				}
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
				if (borderTopBrush != value)
				{
					object oldValue = borderTopBrush;
					borderTopBrush = value;
					RaisePropertyValueChanged(PTK.P(35389), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure BorderTopSize
		{
			get
			{
				return borderTopSize;
			}
			set
			{
				if (!object.Equals(borderTopSize, value))
				{
					object oldValue = borderTopSize;
					borderTopSize = value;
					RaisePropertyValueChanged(PTK.P(35418), oldValue, value);
				}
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
				if (borderTopStyle != value)
				{
					object oldValue = borderTopStyle;
					borderTopStyle = value;
					RaisePropertyValueChanged(PTK.P(35445), oldValue, value);
				}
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
				if (borderRightBrush != value)
				{
					object oldValue = borderRightBrush;
					borderRightBrush = value;
					RaisePropertyValueChanged(PTK.P(35474), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure BorderRightSize
		{
			get
			{
				return borderRightSize;
			}
			set
			{
				if (!object.Equals(borderRightSize, value))
				{
					object oldValue = borderRightSize;
					borderRightSize = value;
					RaisePropertyValueChanged(PTK.P(35507), oldValue, value);
				}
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
				if (borderRightStyle != value)
				{
					object oldValue = borderRightStyle;
					borderRightStyle = value;
					RaisePropertyValueChanged(PTK.P(35538), oldValue, value);
				}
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
				if (borderBottomBrush != value)
				{
					object oldValue = borderBottomBrush;
					borderBottomBrush = value;
					RaisePropertyValueChanged(PTK.P(35571), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure BorderBottomSize
		{
			get
			{
				return borderBottomSize;
			}
			set
			{
				if (!object.Equals(borderBottomSize, value))
				{
					object oldValue = borderBottomSize;
					borderBottomSize = value;
					RaisePropertyValueChanged(PTK.P(35606), oldValue, value);
				}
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
				if (borderBottomStyle != value)
				{
					object oldValue = borderBottomStyle;
					borderBottomStyle = value;
					RaisePropertyValueChanged(PTK.P(35639), oldValue, value);
				}
			}
		}

		public Brush PrimaryDiagonalBrush
		{
			get
			{
				return primaryDiagonalBrush;
			}
			set
			{
				if (primaryDiagonalBrush != value)
				{
					object oldValue = primaryDiagonalBrush;
					primaryDiagonalBrush = value;
					RaisePropertyValueChanged(PTK.P(35674), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure PrimaryDiagonalSize
		{
			get
			{
				return primaryDiagonalSize;
			}
			set
			{
				if (!object.Equals(primaryDiagonalSize, value))
				{
					object oldValue = primaryDiagonalSize;
					primaryDiagonalSize = value;
					RaisePropertyValueChanged(PTK.P(35715), oldValue, value);
				}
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
				if (primaryDiagonalStyle != value)
				{
					object oldValue = primaryDiagonalStyle;
					primaryDiagonalStyle = value;
					RaisePropertyValueChanged(PTK.P(35754), oldValue, value);
				}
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
				if (secondaryDiagonalBrush != value)
				{
					object oldValue = secondaryDiagonalBrush;
					secondaryDiagonalBrush = value;
					RaisePropertyValueChanged(PTK.P(35795), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure SecondaryDiagonalSize
		{
			get
			{
				return secondaryDiagonalSize;
			}
			set
			{
				if (!object.Equals(secondaryDiagonalSize, value))
				{
					object oldValue = secondaryDiagonalSize;
					secondaryDiagonalSize = value;
					RaisePropertyValueChanged(PTK.P(35840), oldValue, value);
				}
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
				if (secondaryDiagonalStyle != value)
				{
					object oldValue = secondaryDiagonalStyle;
					secondaryDiagonalStyle = value;
					RaisePropertyValueChanged(PTK.P(35883), oldValue, value);
				}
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
				if (!(format == value))
				{
					object oldValue = format;
					format = value;
					RaisePropertyValueChanged(PTK.P(35928), oldValue, value);
				}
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
				if (!(fontName == value))
				{
					object oldValue = fontName;
					fontName = value;
					RaisePropertyValueChanged(PTK.P(13217), oldValue, value);
				}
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
				double? current = fontSize;
				double? requested = value;
				// A nullable counts as changed when the values differ or exactly one side is null.
				// For example, going from null to 0.0 gives 0 == 0 for the values but HasValue
				// false vs true, so the event fires. Going from 9.0 to 9.0 raises nothing.
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = fontSize;
					fontSize = value;
					RaisePropertyValueChanged(PTK.P(13234), oldValue, value);
				}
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
				bool? current = fontBold;
				bool? requested = value;
				// Same null-aware comparison as FontSize, so null and false count as different
				// values.
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = fontBold;
					fontBold = value;
					RaisePropertyValueChanged(PTK.P(13251), oldValue, value);
				}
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
				bool? current = fontItalic;
				bool? requested = value;
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = fontItalic;
					fontItalic = value;
					RaisePropertyValueChanged(PTK.P(13268), oldValue, value);
				}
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
				bool? current = fontUnderline;
				bool? requested = value;
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = fontUnderline;
					fontUnderline = value;
					RaisePropertyValueChanged(PTK.P(13289), oldValue, value);
				}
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
				bool? current = fontStrikeout;
				bool? requested = value;
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = fontStrikeout;
					fontStrikeout = value;
					RaisePropertyValueChanged(PTK.P(13316), oldValue, value);
				}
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
				if (textBrush != value)
				{
					object oldValue = textBrush;
					textBrush = value;
					RaisePropertyValueChanged(PTK.P(13198), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? HorizontalAlignment
		{
			get
			{
				return horizontalAlignment;
			}
			set
			{
				IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? current = horizontalAlignment;
				IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? requested = value;
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = horizontalAlignment;
					horizontalAlignment = value;
					RaisePropertyValueChanged(PTK.P(13343), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.VerticalAlignment? VerticalAlignment
		{
			get
			{
				return verticalAlignment;
			}
			set
			{
				IxvoTran.Spreadsheet.Wpf.VerticalAlignment? current = verticalAlignment;
				IxvoTran.Spreadsheet.Wpf.VerticalAlignment? requested = value;
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = verticalAlignment;
					verticalAlignment = value;
					RaisePropertyValueChanged(PTK.P(13382), oldValue, value);
				}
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
				bool? current = wrapText;
				bool? requested = value;
				if (!((current.GetValueOrDefault() == requested.GetValueOrDefault()) && (current.HasValue == requested.HasValue)))
				{
					object oldValue = wrapText;
					wrapText = value;
					RaisePropertyValueChanged(PTK.P(35941), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure Indent
		{
			get
			{
				return indent;
			}
			set
			{
				if (!object.Equals(indent, value))
				{
					object oldValue = indent;
					indent = value;
					RaisePropertyValueChanged(PTK.P(35958), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure PaddingLeft
		{
			get
			{
				return paddingLeft;
			}
			set
			{
				if (!object.Equals(paddingLeft, value))
				{
					object oldValue = paddingLeft;
					paddingLeft = value;
					RaisePropertyValueChanged(PTK.P(35971), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure PaddingTop
		{
			get
			{
				return paddingTop;
			}
			set
			{
				if (!object.Equals(paddingTop, value))
				{
					object oldValue = paddingTop;
					paddingTop = value;
					RaisePropertyValueChanged(PTK.P(35994), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure PaddingRight
		{
			get
			{
				return paddingRight;
			}
			set
			{
				if (!object.Equals(paddingRight, value))
				{
					object oldValue = paddingRight;
					paddingRight = value;
					RaisePropertyValueChanged(PTK.P(36015), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.Measure PaddingBottom
		{
			get
			{
				return paddingBottom;
			}
			set
			{
				if (!object.Equals(paddingBottom, value))
				{
					object oldValue = paddingBottom;
					paddingBottom = value;
					RaisePropertyValueChanged(PTK.P(36040), oldValue, value);
				}
			}
		}

		public IxvoTran.Spreadsheet.Wpf.IValidation Validation
		{
			get
			{
				return validation;
			}
			set
			{
				if (validation != value)
				{
					object oldValue = validation;
					validation = value;
					RaisePropertyValueChanged(PTK.P(36067), oldValue, value);
				}
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same collection as the public
		/// ConditionalFormats property, typed as the interface.
		/// </summary>
		IxvoTran.Spreadsheet.Wpf.IConditionalFormatCollection IxvoTran.Spreadsheet.Wpf.IStyle.ConditionalFormats
		{
			get
			{
				return conditionalFormats;
			}
		}

		/// <summary>
		/// No setter. Callers change the contents through the collection itself, for example with
		/// ResetConditionalFormats.
		/// </summary>
		public XKK ConditionalFormats
		{
			get
			{
				return conditionalFormats;
			}
		}

		static CellStyle()
		{
			// A single frozen brush is shared by all six border and diagonal lines of Default.
			// Freezing makes it read-only, so changing the color means building a new brush.
			SolidColorBrush solidColorBrush = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 208, 215, 229));
			solidColorBrush.Freeze();
			// The object initializer runs each setter, which raises events, but nothing can be
			// subscribed yet. Diagonal sizes are 0.0 while the four outer borders are 1.0.
			Default = new CellStyle(null)
			{
				Background = Brushes.White,
				BorderLeftBrush = solidColorBrush,
				BorderLeftSize = (IxvoTran.Spreadsheet.Wpf.Measure)1.0,
				BorderLeftStyle = DashStyles.Solid,
				BorderTopBrush = solidColorBrush,
				BorderTopSize = (IxvoTran.Spreadsheet.Wpf.Measure)1.0,
				BorderTopStyle = DashStyles.Solid,
				BorderRightBrush = solidColorBrush,
				BorderRightSize = (IxvoTran.Spreadsheet.Wpf.Measure)1.0,
				BorderRightStyle = DashStyles.Solid,
				BorderBottomBrush = solidColorBrush,
				BorderBottomSize = (IxvoTran.Spreadsheet.Wpf.Measure)1.0,
				BorderBottomStyle = DashStyles.Solid,
				PrimaryDiagonalBrush = solidColorBrush,
				PrimaryDiagonalSize = (IxvoTran.Spreadsheet.Wpf.Measure)0.0,
				PrimaryDiagonalStyle = DashStyles.Solid,
				SecondaryDiagonalBrush = solidColorBrush,
				SecondaryDiagonalSize = (IxvoTran.Spreadsheet.Wpf.Measure)0.0,
				SecondaryDiagonalStyle = DashStyles.Solid,
				Format = PTK.P(16578),
				FontName = PTK.P(12990),
				FontSize = 9.0,
				FontBold = false,
				FontItalic = false,
				FontUnderline = false,
				FontStrikeout = false,
				TextBrush = Brushes.Black,
				HorizontalAlignment = IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Default,
				VerticalAlignment = IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Default,
				WrapText = false,
				Indent = new IxvoTran.Spreadsheet.Wpf.Measure(0.0, IxvoTran.Spreadsheet.Wpf.MeasureUnit.Point),
				PaddingLeft = new IxvoTran.Spreadsheet.Wpf.Measure(1.5, IxvoTran.Spreadsheet.Wpf.MeasureUnit.Point),
				PaddingTop = new IxvoTran.Spreadsheet.Wpf.Measure(1.5, IxvoTran.Spreadsheet.Wpf.MeasureUnit.Point),
				PaddingRight = new IxvoTran.Spreadsheet.Wpf.Measure(1.5, IxvoTran.Spreadsheet.Wpf.MeasureUnit.Point),
				PaddingBottom = new IxvoTran.Spreadsheet.Wpf.Measure(1.5, IxvoTran.Spreadsheet.Wpf.MeasureUnit.Point)
			};
		}

		public CellStyle(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet)
		{
			this.worksheet = worksheet;
			// The collection receives both the worksheet and this style, so it must be created
			// before anything adds formats to it, as the copy constructor does.
			conditionalFormats = new XKK(worksheet, this);
		}

		public CellStyle(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, IxvoTran.Spreadsheet.Wpf.IStyle source)
			: this(worksheet)
		{
			// A null source leaves a style with every property unset and an empty
			// conditional-format collection.
			if (source == null)
			{
				return;
			}
			// Only Background is passed through MVK.KE. Every other property is copied as the same
			// reference or value through its setter.
			Background = MVK.KE(source.Background);
			BorderLeftBrush = source.BorderLeftBrush;
			BorderLeftSize = source.BorderLeftSize;
			BorderLeftStyle = source.BorderLeftStyle;
			BorderTopBrush = source.BorderTopBrush;
			BorderTopSize = source.BorderTopSize;
			BorderTopStyle = source.BorderTopStyle;
			BorderRightBrush = source.BorderRightBrush;
			BorderRightSize = source.BorderRightSize;
			BorderRightStyle = source.BorderRightStyle;
			BorderBottomBrush = source.BorderBottomBrush;
			BorderBottomSize = source.BorderBottomSize;
			BorderBottomStyle = source.BorderBottomStyle;
			PrimaryDiagonalBrush = source.PrimaryDiagonalBrush;
			PrimaryDiagonalSize = source.PrimaryDiagonalSize;
			PrimaryDiagonalStyle = source.PrimaryDiagonalStyle;
			SecondaryDiagonalBrush = source.SecondaryDiagonalBrush;
			SecondaryDiagonalSize = source.SecondaryDiagonalSize;
			SecondaryDiagonalStyle = source.SecondaryDiagonalStyle;
			Format = source.Format;
			FontName = source.FontName;
			FontSize = source.FontSize;
			FontBold = source.FontBold;
			FontItalic = source.FontItalic;
			FontUnderline = source.FontUnderline;
			FontStrikeout = source.FontStrikeout;
			TextBrush = source.TextBrush;
			HorizontalAlignment = source.HorizontalAlignment;
			VerticalAlignment = source.VerticalAlignment;
			WrapText = source.WrapText;
			Indent = source.Indent;
			PaddingLeft = source.PaddingLeft;
			PaddingTop = source.PaddingTop;
			PaddingRight = source.PaddingRight;
			PaddingBottom = source.PaddingBottom;
			// The validation is not shared. It is wrapped in a new VVK bound to the target
			// worksheet and to this copy.
			if (source.Validation != null)
			{
				Validation = new VVK(worksheet, this, source.Validation);
			}
			// Each source conditional format is handed to the collection's OE in source order,
			// which keeps the order that Equals compares position by position.
			foreach (IxvoTran.Spreadsheet.Wpf.IConditionalFormat conditionalFormat in source.ConditionalFormats)
			{
				conditionalFormats.OE(conditionalFormat);
			}
		}

		public virtual object Clone()
		{
			// The copy keeps the same worksheet. Name, Id and Index are not copied, so they start
			// at their defaults.
			return new CellStyle(worksheet, this);
		}

		public virtual CellStyle CloneFor(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet)
		{
			// Same copy as Clone but bound to the given worksheet, which also becomes the owner of
			// the copied validation and conditional-format collection.
			return new CellStyle(worksheet, this);
		}

		public override int GetHashCode()
		{
			// Each field is folded in as hash * 397 ^ fieldHash, wrapping on overflow because C#
			// arithmetic is unchecked by default. Starting from 0, the first step gives just the
			// Background hash h1, and the next gives h1 * 397 ^ h2.
			int hash = 0;
			// A SolidColorBrush is hashed by its Color, matching Equals, which treats two solid
			// brushes of the same color as equal. Any other brush uses its own hash, and null
			// contributes 0.
			hash = ((!(background is SolidColorBrush)) ? (hash * 397 ^ ((background != null) ? background.GetHashCode() : 0)) : (hash * 397 ^ ((SolidColorBrush)background).Color.GetHashCode()));
			hash = hash * 397 ^ ((borderLeftBrush != null) ? borderLeftBrush.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderLeftSize != null) ? borderLeftSize.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderLeftStyle != null) ? borderLeftStyle.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderTopBrush != null) ? borderTopBrush.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderTopSize != null) ? borderTopSize.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderTopStyle != null) ? borderTopStyle.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderRightBrush != null) ? borderRightBrush.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderRightSize != null) ? borderRightSize.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderRightStyle != null) ? borderRightStyle.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderBottomBrush != null) ? borderBottomBrush.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderBottomSize != null) ? borderBottomSize.GetHashCode() : 0);
			hash = hash * 397 ^ ((borderBottomStyle != null) ? borderBottomStyle.GetHashCode() : 0);
			hash = hash * 397 ^ ((primaryDiagonalBrush != null) ? primaryDiagonalBrush.GetHashCode() : 0);
			hash = hash * 397 ^ ((primaryDiagonalSize != null) ? primaryDiagonalSize.GetHashCode() : 0);
			hash = hash * 397 ^ ((primaryDiagonalStyle != null) ? primaryDiagonalStyle.GetHashCode() : 0);
			hash = hash * 397 ^ ((secondaryDiagonalBrush != null) ? secondaryDiagonalBrush.GetHashCode() : 0);
			hash = hash * 397 ^ ((secondaryDiagonalSize != null) ? secondaryDiagonalSize.GetHashCode() : 0);
			hash = hash * 397 ^ ((secondaryDiagonalStyle != null) ? secondaryDiagonalStyle.GetHashCode() : 0);
			hash = hash * 397 ^ ((format != null) ? format.GetHashCode() : 0);
			hash = hash * 397 ^ ((fontName != null) ? fontName.GetHashCode() : 0);
			// A valueless nullable contributes 0. Otherwise the nullable's hash is the hash of its
			// underlying value.
			hash = hash * 397 ^ (fontSize.HasValue ? fontSize.GetHashCode() : 0);
			hash = hash * 397 ^ (fontBold.HasValue ? fontBold.GetHashCode() : 0);
			hash = hash * 397 ^ (fontItalic.HasValue ? fontItalic.GetHashCode() : 0);
			hash = hash * 397 ^ (fontUnderline.HasValue ? fontUnderline.GetHashCode() : 0);
			hash = hash * 397 ^ (fontStrikeout.HasValue ? fontStrikeout.GetHashCode() : 0);
			hash = hash * 397 ^ ((textBrush != null) ? textBrush.GetHashCode() : 0);
			hash = hash * 397 ^ (horizontalAlignment.HasValue ? horizontalAlignment.GetHashCode() : 0);
			hash = hash * 397 ^ (verticalAlignment.HasValue ? verticalAlignment.GetHashCode() : 0);
			hash = hash * 397 ^ (wrapText.HasValue ? wrapText.GetHashCode() : 0);
			hash = hash * 397 ^ ((indent != null) ? indent.GetHashCode() : 0);
			hash = hash * 397 ^ ((paddingLeft != null) ? paddingLeft.GetHashCode() : 0);
			hash = hash * 397 ^ ((paddingTop != null) ? paddingTop.GetHashCode() : 0);
			hash = hash * 397 ^ ((paddingRight != null) ? paddingRight.GetHashCode() : 0);
			hash = hash * 397 ^ ((paddingBottom != null) ? paddingBottom.GetHashCode() : 0);
			hash = hash * 397 ^ ((validation != null) ? validation.GetHashCode() : 0);
			// The format count is mixed in before the items, so collections with different lengths
			// tend to hash apart.
			hash = hash * 397 ^ conditionalFormats.Count;
			for (int i = 0; i < conditionalFormats.Count; i++)
			{
				hash = hash * 397 ^ conditionalFormats[i].GetHashCode();
			}
			return hash;
		}

		public override bool Equals(object obj)
		{
			// Anything that is not a CellStyle, null included, is unequal. Otherwise the call goes
			// to the typed overload.
			if (!(obj is CellStyle))
			{
				return false;
			}
			return Equals((CellStyle)obj);
		}

		public virtual bool Equals(CellStyle other)
		{
			// Equality covers only formatting values. Name, Id, Index and Worksheet are never
			// compared.
			if (other == null)
			{
				return false;
			}
			// Solid backgrounds compare by color alone. In every other case, including one solid
			// brush against a non-solid one, object.Equals decides.
			if (Background is SolidColorBrush && other.Background is SolidColorBrush)
			{
				if (((SolidColorBrush)Background).Color != ((SolidColorBrush)other.Background).Color)
				{
					return false;
				}
			}
			else if (!object.Equals(Background, other.Background))
			{
				return false;
			}
			// Border and diagonal brushes and dash styles are compared by reference, while sizes
			// use object.Equals. If any of them differ, the method falls through to the final
			// return false.
			if (BorderLeftBrush == other.BorderLeftBrush && object.Equals(BorderLeftSize, other.BorderLeftSize) && BorderLeftStyle == other.BorderLeftStyle && BorderTopBrush == other.BorderTopBrush && object.Equals(BorderTopSize, other.BorderTopSize) && BorderTopStyle == other.BorderTopStyle && BorderRightBrush == other.BorderRightBrush && object.Equals(BorderRightSize, other.BorderRightSize) && BorderRightStyle == other.BorderRightStyle && BorderBottomBrush == other.BorderBottomBrush && object.Equals(BorderBottomSize, other.BorderBottomSize) && BorderBottomStyle == other.BorderBottomStyle && PrimaryDiagonalBrush == other.PrimaryDiagonalBrush && object.Equals(PrimaryDiagonalSize, other.PrimaryDiagonalSize) && PrimaryDiagonalStyle == other.PrimaryDiagonalStyle && SecondaryDiagonalBrush == other.SecondaryDiagonalBrush && object.Equals(SecondaryDiagonalSize, other.SecondaryDiagonalSize) && SecondaryDiagonalStyle == other.SecondaryDiagonalStyle)
			{
				if (Format != other.Format)
				{
					return false;
				}
				double? size = FontSize;
				double? otherSize = other.FontSize;
				// FontName uses string equality. FontSize uses the same null-aware check as its
				// setter, so null and 0.0 differ.
				if (FontName != other.FontName || size.GetValueOrDefault() != otherSize.GetValueOrDefault() || size.HasValue != otherSize.HasValue)
				{
					return false;
				}
				bool? flag = FontBold;
				bool? otherFlag = other.FontBold;
				if (flag.GetValueOrDefault() != otherFlag.GetValueOrDefault() || flag.HasValue != otherFlag.HasValue)
				{
					return false;
				}
				flag = FontItalic;
				otherFlag = other.FontItalic;
				if (flag.GetValueOrDefault() != otherFlag.GetValueOrDefault() || flag.HasValue != otherFlag.HasValue)
				{
					return false;
				}
				flag = FontUnderline;
				otherFlag = other.FontUnderline;
				if (flag.GetValueOrDefault() != otherFlag.GetValueOrDefault() || flag.HasValue != otherFlag.HasValue)
				{
					return false;
				}
				flag = FontStrikeout;
				otherFlag = other.FontStrikeout;
				if (flag.GetValueOrDefault() != otherFlag.GetValueOrDefault() || flag.HasValue != otherFlag.HasValue)
				{
					return false;
				}
				// TextBrush is compared by reference. If it differs, control skips to the final
				// return false.
				if (TextBrush == other.TextBrush)
				{
					IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? horizontal = HorizontalAlignment;
					IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? otherHorizontal = other.HorizontalAlignment;
					if (horizontal.GetValueOrDefault() != otherHorizontal.GetValueOrDefault() || horizontal.HasValue != otherHorizontal.HasValue)
					{
						return false;
					}
					IxvoTran.Spreadsheet.Wpf.VerticalAlignment? vertical = VerticalAlignment;
					IxvoTran.Spreadsheet.Wpf.VerticalAlignment? otherVertical = other.VerticalAlignment;
					if (vertical.GetValueOrDefault() != otherVertical.GetValueOrDefault() || vertical.HasValue != otherVertical.HasValue)
					{
						return false;
					}
					flag = WrapText;
					otherFlag = other.WrapText;
					if (flag.GetValueOrDefault() != otherFlag.GetValueOrDefault() || flag.HasValue != otherFlag.HasValue)
					{
						return false;
					}
					if (object.Equals(Indent, other.Indent) && object.Equals(PaddingLeft, other.PaddingLeft) && object.Equals(PaddingTop, other.PaddingTop) && object.Equals(PaddingRight, other.PaddingRight) && object.Equals(PaddingBottom, other.PaddingBottom))
					{
						// Validation uses object.Equals, so the result depends on how the
						// validation type defines equality.
						if (!object.Equals(Validation, other.Validation))
						{
							return false;
						}
						if (conditionalFormats.Count != other.conditionalFormats.Count)
						{
							return false;
						}
						for (int i = 0; i < conditionalFormats.Count; i++)
						{
							// Conditional formats must be the same instances in the same
							// positions. Equal-looking but separate format objects make the styles
							// unequal.
							if ((object)conditionalFormats[i] != (object)other.conditionalFormats[i])
							{
								return false;
							}
						}
						return true;
					}
				}
			}
			// Reached when the border group, TextBrush or the indent and padding group differs.
			return false;
		}

		public virtual bool IsEmpty()
		{
			// Validation counts as empty if it is null or if VVK's AE returns true. A non-null
			// validation must be a VVK here, or the cast throws.
			if (Background == null && BorderLeftBrush == null && BorderLeftSize == null && BorderLeftStyle == null && BorderTopBrush == null && BorderTopSize == null && BorderTopStyle == null && BorderRightBrush == null && BorderRightSize == null && BorderRightStyle == null && BorderBottomBrush == null && BorderBottomSize == null && BorderBottomStyle == null && PrimaryDiagonalBrush == null && PrimaryDiagonalSize == null && PrimaryDiagonalStyle == null && SecondaryDiagonalBrush == null && SecondaryDiagonalSize == null && SecondaryDiagonalStyle == null && Format == null && FontName == null && !FontSize.HasValue && !FontBold.HasValue && !FontItalic.HasValue && !FontUnderline.HasValue && !FontStrikeout.HasValue && TextBrush == null && !HorizontalAlignment.HasValue && !VerticalAlignment.HasValue && !WrapText.HasValue && Indent == null && PaddingLeft == null && PaddingTop == null && PaddingRight == null && PaddingBottom == null && (Validation == null || ((VVK)Validation).AE()))
			{
				// Every formatting value can be unset and the style still counts as non-empty
				// while any conditional format remains.
				return conditionalFormats.Count == 0;
			}
			return false;
		}

		public virtual void Reset()
		{
			// Each assignment goes through its setter, so one event is raised for every property
			// that was not already unset, unless notifications are suspended.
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
			// Reset leaves Name, Id, Index and the conditional formats unchanged. After it,
			// IsEmpty returns true only if the collection was already empty.
			Validation = null;
		}

		public void ResetValidation()
		{
			// Goes through the Validation setter, so clearing a set validation raises a change
			// event.
			Validation = null;
		}

		public void ResetConditionalFormats()
		{
			// Clearing goes through the collection's own Clear, not through this class's
			// notification path.
			ConditionalFormats.Clear();
		}

		protected virtual void OnPropertyValueChanged(IxvoTran.Spreadsheet.Wpf.PropertyEventArgs e)
		{
			// Virtual so a subclass can react to or intercept every change before or instead of
			// the subscribers.
			if (propertyValueChanged != null)
			{
				propertyValueChanged.Invoke(this, e);
			}
		}

		protected void RaisePropertyValueChanged(string propertyName, object oldValue, object newValue)
		{
			// Changes made while suspended are dropped, not queued, so nothing replays them after
			// ResumeNotifications.
			if (!notificationsSuspended)
			{
				OnPropertyValueChanged(new IxvoTran.Spreadsheet.Wpf.PropertyEventArgs(propertyName, oldValue, newValue));
			}
		}

		public void SuspendNotifications()
		{
			// Call before a batch of setter calls, such as Reset or copying, to stop per-property
			// events.
			notificationsSuspended = true;
		}

		public void ResumeNotifications()
		{
			// Only re-enables future events. Nothing is raised for the changes made while
			// notifications were suspended.
			notificationsSuspended = false;
		}

		public event EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> PropertyValueChanged
		{
			add
			{
				// Lock-free subscribe: read the current delegate, build the combined one, and
				// publish it only if the field still holds what was read.
				EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> eventHandler = propertyValueChanged;
				EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> value2 = (EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs>)Delegate.Combine(eventHandler2, value);
					// CompareExchange returns the value that was in the field. If another thread
					// changed it in the meantime, the loop retries with that newer delegate, so no
					// subscription is lost.
					eventHandler = Interlocked.CompareExchange(ref propertyValueChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> eventHandler = propertyValueChanged;
				EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					// Same compare-and-retry loop as add, using Delegate.Remove. Removing a
					// handler that was never added leaves the delegate unchanged.
					EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs> value2 = (EventHandler<IxvoTran.Spreadsheet.Wpf.PropertyEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange(ref propertyValueChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
	}
}
