/*
 * Holds the values a worksheet view needs to place and draw one cell: its rectangle, content,
 * measured size, baseline offsets, brush, style, and merge and overflow links. When MergeInfo is
 * set, the content getters and Style read from that other instance. When only OverflowInfo is set,
 * the content getters except Style read from the overflow instance. Merge wins when both links are
 * set. Setters always write this instance's own fields, so a value set on a linked cell stays
 * hidden until the link is cleared.
 */
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class CellLayoutInfo
	{
	  #region Fields

	  private Cell cell;
      /// <summary>
      /// Taken from the cell once, in the constructor; CellStorage returns it only when neither
      /// MergeInfo nor OverflowInfo is set.
      /// </summary>
      private QQV cellStorage;
	  private Rect rect;
	  private CellLayoutInfo mergeInfo;
	  private CellRange mergedRange;
	  private object content;
	  private Brush foreground;
	  private double contentWidth;
	  private double contentHeight;
	  private double contentBaselineOffsetX;
	  private double contentBaselineOffsetY;
	  private int width;
	  private CellLayoutInfo overflowInfo;
	  private ZCV style;
	  private int? x;
	  private int? y;

	  #endregion Fields

	  #region Constructors

	  public CellLayoutInfo(Cell cell)
		{
		  // The private setter fixes the cell for the lifetime of this instance.
		  Cell = cell;
            this.cellStorage =
                cell.CellStorage;

	      // Starts as Rect.Empty until a caller assigns a position; Rect.Empty is distinct from a
	      // zero-size rectangle at the origin.
	      Rect = Rect.Empty;
		}

	  #endregion Constructors

	  #region Properties

      public Cell Cell
      {
          get { return cell; }
          private set { cell = value; }
      }

      public QQV CellStorage
      {
          get
          {
              // Lookup order is merge link, then overflow link, then the local field; Content, the
              // size and offset getters and Foreground follow the same order.
              if (MergeInfo != null)
			  {
				return MergeInfo.CellStorage;
			  }

              if (OverflowInfo != null)
			  {
				return OverflowInfo.CellStorage;
			  }

              return this.cellStorage;
          }
      }

      public object Value
      {
          get
          {
              // Goes through CellStorage, so a merged or overflowing cell reports the linked
              // cell's value; a null storage yields null.
              var storage = CellStorage;
              if (storage == null)
                  return null;

              return storage.Value;
          }
      }

      public HorizontalAlignment HorizontalAlignment
      {
          get
          {
              var hAlign = Style.HorizontalAlignment.Value;
              // General is resolved by the value's type: text (Expressions.Text or FormattedText)
              // aligns left, and everything else, including a null value, aligns right.
              if (hAlign == HorizontalAlignment.General)
              {
                  object value = Value;
                  if (value is Expressions.Text || value is FormattedText)
                  {
                      hAlign = HorizontalAlignment.Left;
                  }
                  else
                  {
                      hAlign = HorizontalAlignment.Right;
                  }
              }
              return hAlign;
          }
      }
      
      public VerticalAlignment VerticalAlignment
      {
          get
          {
              VerticalAlignment vAlign =
                Style.VerticalAlignment.Value;

              // General falls back to Bottom; any other value passes through unchanged.
              if (vAlign == VerticalAlignment.General)
                  vAlign = VerticalAlignment.Bottom;

              return vAlign;
          }
      }

      public ZCV Style
      {
          get
          {
              // Only the merge link is followed here, not OverflowInfo, so an overflowing cell
              // keeps its own style.
              if (MergeInfo != null)
              {
                  return MergeInfo.Style;
              }

              return this.style;
          }
          set { this.style = value; }
      }

      public Rect Rect
      {
          get { return this.rect; }
          set { this.rect = value; }
      }

      public bool IsMerged
	  {
		get { return MergeInfo != null; }
	  }

	  public bool IsMultiRowMerged
	  {
		get
		{
		  if (MergedRange != null)
		  {
			// Counts rows spanned minus one: Top 3 and Bottom 5 give 2, so true; a single-row
			// range gives 0, so false.
			return (MergedRange.Bottom - MergedRange.Top) > 0;
		  }

		  return false;
		}
	  }

	  public bool IsMasterMergedCell
	  {
		get
		{
		  if (MergedRange != null)
		  {
			// True only for the top-left cell: with Top 2 and Left 1, only the cell at row 2,
			// column 1 qualifies.
			return ((MergedRange.Left == Cell.Column) &&
						  (MergedRange.Top == Cell.Row));
		  }

		  return false;
		}
	  }

	  public CellLayoutInfo MergeInfo
	  {
		get { return this.mergeInfo; }
		set { this.mergeInfo = value; }
	  }

      public CellRange MergedRange
	  {
		get { return this.mergedRange; }
		set { this.mergedRange = value; }
	  }

	  public int Width
	  {
		get { return this.width; }
		set { this.width = value; }
	  }

      public object Content
	  {
		get
		{
		  if (MergeInfo != null)
		  {
			return MergeInfo.Content;
		  }

			if (OverflowInfo != null)
			{
			  return OverflowInfo.Content;
			}

		  return this.content;
		}
		set { this.content = value; }
	  }

	  public double ContentWidth
	  {
		get
		{
		  if (MergeInfo != null)
		  {
			return MergeInfo.ContentWidth;
		  }

		  if (OverflowInfo != null)
		  {
			return OverflowInfo.ContentWidth;
		  }

		  return this.contentWidth;
		}
		set { this.contentWidth = value; }
	  }

	  public double ContentHeight
	  {
		get
		{
		  if (MergeInfo != null)
		  {
			return MergeInfo.ContentHeight;
		  }

		  if (OverflowInfo != null)
		  {
			return OverflowInfo.ContentHeight;
		  }

		  return this.contentHeight;
		}
		set { this.contentHeight = value; }
	  }

	  public double ContentBaselineOffsetX
	  {
		get
		{
		  if (MergeInfo != null)
		  {
			return MergeInfo.ContentBaselineOffsetX;
		  }

		  if (OverflowInfo != null)
		  {
			return OverflowInfo.ContentBaselineOffsetX;
		  }

		  return this.contentBaselineOffsetX;
		}
		set { this.contentBaselineOffsetX = value; }
	  }

	  public double ContentBaselineOffsetY
	  {
		get
		{
		  if (MergeInfo != null)
		  {
			return MergeInfo.ContentBaselineOffsetY;
		  }

		  if (OverflowInfo != null)
		  {
			return OverflowInfo.ContentBaselineOffsetY;
		  }

		  return this.contentBaselineOffsetY;
		}
		set { this.contentBaselineOffsetY = value; }
	  }

	  public Brush Foreground
	  {
		get
		{
		  if (MergeInfo != null)
		  {
			return MergeInfo.Foreground;
		  }

		  if (OverflowInfo != null)
		  {
			return OverflowInfo.Foreground;
		  }

		  return this.foreground;
		}
		set { this.foreground = value; }
	  }

	  public CellLayoutInfo OverflowInfo
	  {
		get { return this.overflowInfo; }
		set { this.overflowInfo = value; }
	  }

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

	  #endregion Properties
	}
}
