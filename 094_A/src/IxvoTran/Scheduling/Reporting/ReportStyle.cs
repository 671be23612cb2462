/*
 * A report formatting style whose properties can each be set or left unset. Each getter returns
 * the style's own value if it is set. Otherwise it asks the parent style, which resolves the same
 * way up the chain, and at the end falls back to a fixed default. The two-argument constructor
 * builds a merged style: the overrider's explicitly set values placed on top of a given parent.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Scheduling.Reporting
{
	public class ReportStyle
	{
        /// <summary>
        /// Replaces the fallback chain; values already set on this style still win.
        /// </summary>
        internal void SetParent(ReportStyle e)
        {
            parent=e;
        }
        public ReportStyle()
        {
        }
        /// <summary>
        /// Copies the overrider's raw fields, not its resolved values. Anything the overrider
        /// leaves unset therefore resolves through the new parent, and the overrider's own parent
        /// is ignored. Example: an overrider with only Background set, merged over a column style,
        /// yields that background and every other value from the column style. The brush fields
        /// share the same brush instances.
        /// </summary>
        internal ReportStyle(ReportStyle overrider,ReportStyle parent):this(parent)
        {
            background=overrider.background;
            rightBorderBrush=overrider.rightBorderBrush;
            bottomBorderBrush=overrider.bottomBorderBrush;
            leftBorderBrush=overrider.leftBorderBrush;
            topBorderBrush=overrider.topBorderBrush;
            rightBorderThickness=overrider.rightBorderThickness;
            bottomBorderThickness=overrider.bottomBorderThickness;
            leftBorderThickness=overrider.leftBorderThickness;
            topBorderThickness=overrider.topBorderThickness;
            fontFamily=overrider.fontFamily;
            fontSize=overrider.fontSize;
            fontStyle=overrider.fontStyle;
            fontWeight=overrider.fontWeight;
            foreground=overrider.foreground;
            horizontalContentAlignment=overrider.horizontalContentAlignment;
            verticalContentAlignment=overrider.verticalContentAlignment;
        }
        internal ReportStyle(ReportStyle parent)
        {
            this.parent=parent;
        }
        /// <summary>
        /// An unset background resolves to white at the end of the chain. Assigning null clears the
        /// override, so the value is inherited again.
        /// </summary>
        public Brush Background
		{
			get{
				if(background!=null)
					return background;
				if(parent!=null)
					return parent.Background;
				return Brushes.White;
			}
			set
			{
				background=value;
			}
		}
		public Brush Foreground
		{
			get{
				if(foreground!=null)
					return foreground;
				if(parent!=null)
					return parent.Foreground;
				return Brushes.Black;
			}
			set
			{
				foreground=value;
			}
		}
		/// <summary>
		/// Border brushes resolve to null when no style in the chain sets them, so that side gets
		/// no brush.
		/// </summary>
		public Brush LeftBorderBrush
		{
			get{
				if(leftBorderBrush!=null)
					return leftBorderBrush;
				if(parent!=null)
					return parent.LeftBorderBrush;
				return null;
			}
			set
			{
				leftBorderBrush=value;
			}
		}
		public Brush TopBorderBrush
		{
			get{
				if(topBorderBrush!=null)
					return topBorderBrush;
				if(parent!=null)
					return parent.TopBorderBrush;
				return null;
			}
			set
			{
				topBorderBrush=value;
			}
		}
		public Brush RightBorderBrush
		{
			get{
				if(rightBorderBrush!=null)
					return rightBorderBrush;
				if(parent!=null)
					return parent.RightBorderBrush;
				return null;
			}
			set
			{
				rightBorderBrush=value;
			}
		}
		public Brush BottomBorderBrush
		{
			get{
				if(bottomBorderBrush!=null)
					return bottomBorderBrush;
				if(parent!=null)
					return parent.BottomBorderBrush;
				return null;
			}
			set
			{
				bottomBorderBrush=value;
			}
		}
		/// <summary>
		/// Thickness defaults to 0. The setter takes a plain double, so once a value is set this
		/// property cannot return it to inheriting.
		/// </summary>
		public double LeftBorderThickness
		{
			get{
				if(leftBorderThickness!=null)
					return (double)leftBorderThickness;
				if(parent!=null)
					return parent.LeftBorderThickness;
				return 0;
			}
			set
			{
				leftBorderThickness=value;
			}
		}
		public double TopBorderThickness
		{
			get{
				if(topBorderThickness!=null)
					return (double)topBorderThickness;
				if(parent!=null)
					return parent.TopBorderThickness;
				return 0;
			}
			set
			{
				topBorderThickness=value;
			}
		}
		public double RightBorderThickness
		{
			get{
				if(rightBorderThickness!=null)
					return (double)rightBorderThickness;
				if(parent!=null)
					return parent.RightBorderThickness;
				return 0;
			}
			set
			{
				rightBorderThickness=value;
			}
		}
		public double BottomBorderThickness
		{
			get{
				if(bottomBorderThickness!=null)
					return (double)bottomBorderThickness;
				if(parent!=null)
					return parent.BottomBorderThickness;
				return 0;
			}
			set
			{
				bottomBorderThickness=value;
			}
		}
		/// <summary>
		/// A null or empty string counts as unset; the default at the end of the chain is Verdana.
		/// </summary>
		public string FontFamily
		{
			get{
				if(fontFamily!=null && fontFamily!="")
					return fontFamily;
				if(parent!=null)
					return parent.FontFamily;
				return "Verdana";
			}
			set
			{
				fontFamily=value;
			}
		}
		/// <summary>
		/// The size defaults to 8 when nothing in the chain sets one.
		/// </summary>
		public double FontSize
		{
			get{
				if(fontSize!=null)
					return (double)fontSize;
				if(parent!=null)
					return parent.FontSize;
				return 8;
			}
			set
			{
				fontSize=value;
			}
		}
		public FontWeight FontWeight
		{
			get{
				if(fontWeight!=null)
					return (FontWeight)fontWeight;
				if(parent!=null)
					return parent.FontWeight;
				return FontWeights.Normal;
			}
			set
			{
				fontWeight=value;
			}
		}
		public FontStyle FontStyle
		{
			get{
				if(fontStyle!=null)
					return (FontStyle)fontStyle;
				if(parent!=null)
					return parent.FontStyle;
				return FontStyles.Normal;
			}
			set
			{
				fontStyle=value;
			}
		}
		/// <summary>
		/// Both content alignments default to centre.
		/// </summary>
		public AlignmentX HorizontalContentAlignment
		{
			get{
				if(horizontalContentAlignment!=null)
					return (AlignmentX)horizontalContentAlignment;
				if(parent!=null)
					return parent.HorizontalContentAlignment;
				return AlignmentX.Center;
			}
			set
			{
				horizontalContentAlignment=value;
			}
		}
		public AlignmentY VerticalContentAlignment
		{
			get{
				if(verticalContentAlignment!=null)
					return (AlignmentY)verticalContentAlignment;
				if(parent!=null)
					return parent.VerticalContentAlignment;
				return AlignmentY.Center;
			}
			set
			{
				verticalContentAlignment=value;
			}
		}

        /// <summary>
        /// Fallback style for unset values; null ends the chain at the built-in defaults.
        /// </summary>
        ReportStyle parent;
		Brush background;
		Brush leftBorderBrush;
		Brush topBorderBrush;
		Brush rightBorderBrush;
		Brush bottomBorderBrush;
		/// <summary>
		/// Nullable so that null can mean "not set here" for value types.
		/// </summary>
		double? leftBorderThickness;
		double? topBorderThickness;
		double? rightBorderThickness;
		double? bottomBorderThickness;
		string fontFamily;
		double? fontSize;
		FontWeight? fontWeight;
		FontStyle? fontStyle;
		AlignmentX? horizontalContentAlignment=null;
		AlignmentY? verticalContentAlignment=null;

        Brush foreground;
	}
}
