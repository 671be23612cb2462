using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// CellPaintInfo holds information about a cell needed to paint it on screen.
	/// </summary>
	internal class CellPaintInfo
	{
		/// <summary>
		/// Initializes a new instance of the CellPaintInfo class.
		/// </summary>
		public CellPaintInfo(Cell cell)
		{
			this.Cell = cell;
			this.cellStorers = cell.CellStorage;
			this.Rect = Rect.Empty;
		}

		/// <summary>
		/// Gets the cell associated with this info.
		/// </summary>
		public Cell Cell { get; private set; }


		/// <summary>
		/// Gets the cell data.
		/// May be the info of the associated master cell in a merged range.
		/// </summary>
		public CellStorage CellStorage
		{
			get
			{
				// Merge is checked before overflow, so a cell with both set reads the merge
				// master's data.
				if (MergeInfo != null)
				{
					return MergeInfo.CellStorage;
				}
				if (OverflowInfo != null)
				{
					return OverflowInfo.CellStorage;
				}

				// Only a cell that is neither merged nor overflown returns its own storage.
				return cellStorers;
			}
		}

		/// <summary>
		/// Gets the cell value.
		/// May be the value of the associated master cell in a merged range.
		/// </summary>
		public object Value
		{
			get
			{
				var ci = this.CellStorage;
				// A null storage gives a null value rather than throwing.
				return ci != null ? ci.Value : null;
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get
			{
				var alignment = this.Style.HorizontalAlignment.Value;
				var value = this.Value;
				// General alignment follows spreadsheet convention: text and formatted text go
				// left, everything else, including null values, goes right.
				if (alignment == HorizontalAlignment.Default)
				{
					if (value is Expressions.Text || value is FormattedText)
						alignment = HorizontalAlignment.Left;
					else
						alignment = HorizontalAlignment.Right;
				}

				return alignment;
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			get
			{
				var alignment = this.Style.VerticalAlignment.Value;
				if (alignment == VerticalAlignment.Default)
				{
					// General vertical alignment is drawn at the bottom of the cell.
					alignment = VerticalAlignment.Bottom;
				}

				return alignment;
			}
		}

		/// <summary>
		/// Gets the cell style.
		/// </summary>
		/// <remarks>
		/// May be the style of the associated master cell in a merged range.
		/// </remarks>
		public MixedStyle Style
		{
			get {
				// Only merge redirects the style; an overflown cell keeps its own style, unlike
				// content, size, baseline and foreground.
				if (MergeInfo != null)
				{
					return MergeInfo.Style;
				}
				// May be null if never set, and HorizontalAlignment and VerticalAlignment
				// dereference it without a check.
				return this.style;
			}
			set {
				this.style = value;
			}
		}

		/// <summary>
		/// Where the cell is located on screen.
		/// </summary>
		public Rect Rect
		{
			get { return rect; }
			set { rect = value; }
		}

		/// <summary>
		/// Gets whether this cell instance is merged.
		/// </summary>
		public bool IsMerged
		{
			get { return this.MergeInfo != null; }
		}
		public bool IsMultiRowMerged
		{
			// True only when the range spans more than one row, e.g. Top 2, Bottom 3 gives 1 > 0.
			get { return this.MergedRange != null ? this.MergedRange.Bottom - this.MergedRange.Top > 0 : false; }
		}
		public bool IsMasterMergedCell
		{
			// The master is the top-left cell of the merged range; false whenever MergedRange is
			// null.
			get { return this.MergedRange != null ? this.MergedRange.Left == this.Cell.Column && this.MergedRange.Top == this.Cell.Row : false; }
		}

		/// <summary>
		/// Gets information about a master merged cell in a bigger range to which this element belongs if any.
		/// </summary>
		public CellPaintInfo MergeInfo { get; set; }

		/// <summary>
		/// Gets the merged range whose master cell this element represents if any.
		/// </summary>
		public CellRange MergedRange { get; set; }

		/// <summary>
		/// Gets the calculated width of this cell.
		/// </summary>
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		/// <summary>
		/// Gets the how the visual representation of the cell should look.
		/// </summary>
		public object Content
		{
			get
			{
				// Merged and overflown cells show the master's measured content, so measurements
				// must be made on the master's instance.
				if (MergeInfo != null)
					return MergeInfo.Content;
				else if (OverflowInfo != null)
					return OverflowInfo.Content;
				else
					return this.content;
			}
			// Setters always write this cell's own field, while getters may redirect to the
			// master, so a value set on a merged or overflown cell is not read back.
			set { this.content = value; }
		}

		/// <summary>
		/// Gets the measured width of the content.
		/// </summary>
		public double ContentWidth
		{
			get
			{
				if (MergeInfo != null)
					return MergeInfo.ContentWidth;
				else if (OverflowInfo != null)
					return OverflowInfo.ContentWidth;
				else
					return this.contentWidth;
			}
			set { this.contentWidth = value; }
		}

		/// <summary>
		/// Gets the measured height of the content.
		/// </summary>
		public double ContentHeight
		{
			get
			{
				if (MergeInfo != null)
					return MergeInfo.ContentHeight;
				else if (OverflowInfo != null)
					return OverflowInfo.ContentHeight;
				else
					return this.contentHeight;
			}
			set { this.contentHeight = value; }
		}

		public double ContentBaselineOffsetX
		{
			get
			{
				if (MergeInfo != null)
					return MergeInfo.ContentBaselineOffsetX;
				else if (OverflowInfo != null)
					return OverflowInfo.ContentBaselineOffsetX;
				else
					return this.contentBaselineOffsetX;
			}
			set { this.contentBaselineOffsetX = value; }
		}
		public double ContentBaselineOffsetY
		{
			get
			{
				if (MergeInfo != null)
					return MergeInfo.ContentBaselineOffsetY;
				else if (OverflowInfo != null)
					return OverflowInfo.ContentBaselineOffsetY;
				else
					return this.contentBaselineOffsetY;
			}
			set { this.contentBaselineOffsetY = value; }
		}

		public System.Windows.Media.Brush Foreground
		{
			get
			{
				if (MergeInfo != null)
					return MergeInfo.Foreground;
				else if (OverflowInfo != null)
					return OverflowInfo.Foreground;
				else
					return this.foreground;
			}
			set { this.foreground = value; }
		}

		/// <summary>
		/// Gets paint info of the master cell into which the text of this cell overflows.
		/// </summary>
		public CellPaintInfo OverflowInfo
		{
			get { return this.overflowInfo; }
			set { this.overflowInfo = value; }
		}

		/// <summary>
		/// Null means no position has been assigned yet.
		/// </summary>
		public int? X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		public int? Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		private Rect rect;
		private int width;
		private int? x;
		private int? y;
		private CellStorage cellStorers;
		private MixedStyle style;
		private object content;
		private double contentWidth, contentHeight;
		private double contentBaselineOffsetX;
		private double contentBaselineOffsetY;
		private System.Windows.Media.Brush foreground;
		private CellPaintInfo overflowInfo;
	}

}
