/*
 * Holds one cell border description: on/off flags for the four sides, plus a brush, width and dash
 * style for each side and for both diagonals. FromStyle captures an IStyle's border values into a
 * new record and keeps that style in Style. ApplyTo writes a record's values back onto any IStyle.
 * Equals and GetHashCode give the record value semantics over the four side brushes, sizes and
 * dash styles, so identical borders can be matched as keys. The flags, the diagonals and Style
 * take no part in that comparison.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Windows.Media;
	using IxvoTran.Spreadsheet.Wpf;

	internal class BorderRecord
	{
		/// <summary>
		/// Source style a record was captured from, assigned by FromStyle; ApplyTo, Equals and
		/// GetHashCode never read it.
		/// </summary>
		public IStyle Style;

		/// <summary>
		/// The side flags gate only the brush copy in ApplyTo. They start false and FromStyle does
		/// not set them, so a captured record copies no side brushes until a flag is set.
		/// </summary>
		private bool left;

		private bool top;

		private bool right;

		private bool bottom;

		private Brush borderLeftBrush;

		private Brush borderTopBrush;

		private Brush borderRightBrush;

		private Brush borderBottomBrush;

		private Brush primaryDiagonalBrush;

		private Brush secondaryDiagonalBrush;

		/// <summary>
		/// ApplyTo treats a null size as unset and leaves the target's width alone.
		/// </summary>
		private Measure borderLeftSize;

		private Measure borderTopSize;

		private Measure borderRightSize;

		private Measure borderBottomSize;

		private Measure primaryDiagonalSize;

		private Measure secondaryDiagonalSize;

		/// <summary>
		/// Dash styles follow the same rule as sizes: ApplyTo copies them only when they are
		/// non-null.
		/// </summary>
		private DashStyle borderLeftStyle;

		private DashStyle borderTopStyle;

		private DashStyle borderRightStyle;

		private DashStyle borderBottomStyle;

		private DashStyle primaryDiagonalStyle;

		private DashStyle secondaryDiagonalStyle;

		public BorderRecord()
		{
		}

		public bool Left
		{
			get
			{
				return this.left;
			}
			set
			{
				this.left = value;
			}
		}

		public bool Top
		{
			get
			{
				return this.top;
			}
			set
			{
				this.top = value;
			}
		}

		public bool Right
		{
			get
			{
				return this.right;
			}
			set
			{
				this.right = value;
			}
		}

		public bool Bottom
		{
			get
			{
				return this.bottom;
			}
			set
			{
				this.bottom = value;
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
				this.borderLeftBrush = value;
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
				this.borderTopBrush = value;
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
				this.borderRightBrush = value;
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
				this.borderBottomBrush = value;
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
				this.primaryDiagonalBrush = value;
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
				this.secondaryDiagonalBrush = value;
			}
		}

		public Measure BorderLeftSize
		{
			get
			{
				return this.borderLeftSize;
			}
			set
			{
				this.borderLeftSize = value;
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
				this.borderTopSize = value;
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
				this.borderRightSize = value;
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
				this.borderBottomSize = value;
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
				this.primaryDiagonalSize = value;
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
				this.secondaryDiagonalSize = value;
			}
		}

		public DashStyle BorderLeftStyle
		{
			get
			{
				return this.borderLeftStyle;
			}
			set
			{
				this.borderLeftStyle = value;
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
				this.borderTopStyle = value;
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
				this.borderRightStyle = value;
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
				this.borderBottomStyle = value;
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
				this.primaryDiagonalStyle = value;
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
				this.secondaryDiagonalStyle = value;
			}
		}

		/// <summary>
		/// Copies this record onto style in place. A side brush is copied whenever its flag is
		/// true, even when that brush is null, so a true flag with a null brush clears that side.
		/// Sizes and dash styles are copied only when non-null. The diagonal brushes, sizes and
		/// styles are never written. Example: with Left true, BorderLeftSize null and BorderTopSize
		/// set, the style gets the left brush and the top width and nothing else.
		/// </summary>
		public void ApplyTo(IStyle style)
		{
			if (this.Left)
				style.BorderLeftBrush = this.BorderLeftBrush;

			if (this.Top)
				style.BorderTopBrush = this.BorderTopBrush;

			if (this.Right)
				style.BorderRightBrush = this.BorderRightBrush;

			if (this.Bottom)
				style.BorderBottomBrush = this.BorderBottomBrush;

			if (this.BorderLeftSize != null)
				style.BorderLeftSize = this.BorderLeftSize;

			if (this.BorderTopSize != null)
				style.BorderTopSize = this.BorderTopSize;

			if (this.BorderRightSize != null)
				style.BorderRightSize = this.BorderRightSize;

			if (this.BorderBottomSize != null)
				style.BorderBottomSize = this.BorderBottomSize;

			if (this.BorderLeftStyle != null)
				style.BorderLeftStyle = this.BorderLeftStyle;

			if (this.BorderTopStyle != null)
				style.BorderTopStyle = this.BorderTopStyle;

			if (this.BorderRightStyle != null)
				style.BorderRightStyle = this.BorderRightStyle;

			if (this.BorderBottomStyle != null)
				style.BorderBottomStyle = this.BorderBottomStyle;
		}

		/// <summary>
		/// Builds a new record from all eighteen border values of style, diagonals included, and
		/// keeps style in Style. Style must not be null, because its members are read at once.
		/// </summary>
		public static BorderRecord FromStyle(IStyle style)
		{
			BorderRecord result = new BorderRecord();
			result.BorderLeftBrush = style.BorderLeftBrush;
			result.BorderTopBrush = style.BorderTopBrush;
			result.BorderRightBrush = style.BorderRightBrush;
			result.BorderBottomBrush = style.BorderBottomBrush;

			result.PrimaryDiagonalBrush = style.PrimaryDiagonalBrush;
			result.SecondaryDiagonalBrush = style.SecondaryDiagonalBrush;

			result.BorderLeftSize = style.BorderLeftSize;
			result.BorderTopSize = style.BorderTopSize;
			result.BorderRightSize = style.BorderRightSize;
			result.BorderBottomSize = style.BorderBottomSize;
			result.PrimaryDiagonalSize = style.PrimaryDiagonalSize;
			result.SecondaryDiagonalSize = style.SecondaryDiagonalSize;

			result.BorderLeftStyle = style.BorderLeftStyle;
			result.BorderTopStyle = style.BorderTopStyle;
			result.BorderRightStyle = style.BorderRightStyle;
			result.BorderBottomStyle = style.BorderBottomStyle;
			result.PrimaryDiagonalStyle = style.PrimaryDiagonalStyle;
			result.SecondaryDiagonalStyle = style.SecondaryDiagonalStyle;

			result.Style = style;

			return result;
		}

		/// <summary>
		/// Any object that is not a BorderRecord, null included, is unequal; a BorderRecord goes on
		/// to the typed overload.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is BorderRecord)
				return this.Equals((BorderRecord)obj);

			return false;
		}

		/// <summary>
		/// Compares the four side brushes and dash styles with ==, which for these WPF classes is
		/// reference identity. The four sizes go through object.Equals, so Measure's own equality
		/// decides them. Flags, diagonals and Style are ignored. Called directly with null, the
		/// first member access throws NullReferenceException.
		/// </summary>
		public bool Equals(BorderRecord other)
		{
			if (other.BorderLeftBrush == this.BorderLeftBrush &&
				other.BorderTopBrush == this.BorderTopBrush &&
				other.BorderRightBrush == this.BorderRightBrush &&
				other.BorderBottomBrush == this.BorderBottomBrush &&
				object.Equals(other.BorderLeftSize, this.BorderLeftSize) &&
				object.Equals(other.BorderTopSize, this.BorderTopSize) &&
				object.Equals(other.BorderRightSize, this.BorderRightSize) &&
				object.Equals(other.BorderBottomSize, this.BorderBottomSize) &&
				other.BorderLeftStyle == this.BorderLeftStyle &&
				other.BorderTopStyle == this.BorderTopStyle &&
				other.BorderRightStyle == this.BorderRightStyle &&
				other.BorderBottomStyle == this.BorderBottomStyle)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Folds in the same twelve members that Equals compares, each null counting as 0, as hash
		/// = hash * 391 ^ member hash; overflow wraps in the default unchecked context. An all-null
		/// record hashes to 0. With only a left brush of hash h set, the eleven later steps
		/// multiply it to h * 391^11, wrapped.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 0;

			hash = (hash * 391) ^ (this.BorderLeftBrush == null ? 0 : this.BorderLeftBrush.GetHashCode());
			hash = (hash * 391) ^ (this.BorderTopBrush != null ? this.BorderTopBrush.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderRightBrush != null ? this.BorderRightBrush.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderBottomBrush != null ? this.BorderBottomBrush.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderLeftSize != null ? this.BorderLeftSize.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderTopSize != null ? this.BorderTopSize.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderRightSize != null ? this.BorderRightSize.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderBottomSize != null ? this.BorderBottomSize.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderLeftStyle != null ? this.BorderLeftStyle.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderTopStyle != null ? this.BorderTopStyle.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderRightStyle != null ? this.BorderRightStyle.GetHashCode() : 0);
			hash = (hash * 391) ^ (this.BorderBottomStyle != null ? this.BorderBottomStyle.GetHashCode() : 0);

			return hash;
		}
	}
}
