/*
 * Holds the paint state of one cell for a drawing pass: its position, rectangle, style, value and
 * visibility. A cell inside a merged area points through MergeInfo at another info, and its Style,
 * Value, CellValue and MergeRect are read from that one. A cell that shows text spilling over from
 * a neighbour points through OverflowOriginInfo at that neighbour, and its Value, ContentStyle,
 * ContentRect, ClipRect and IsContentPainted delegate to it. ResetOverflow clears the local value,
 * content style, content rect and origin offset, but leaves OverflowOriginInfo and ClipRect as
 * they are.
 */
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
    internal class CellPaintInfo
    {
        private int x;
        private int y;
        private Cell cell;

        private Rectangle rect;

        private bool merged;
        private CellPaintInfo mergeInfo;
        private CellStorage cellStorage;
        private CellRange mergeRange;

        private bool visible;
        private int? overflowOriginOffset;
        private CellPaintInfo overflowOriginInfo;
        private bool isContentPainted;

        private object value;
        private object displayValue;
        private Color? overrideColor;

        private MixedStyle style;

        private MixedStyle contentStyle;
        private Rectangle? contentRect;
        private Rectangle? clipRect;

        public CellPaintInfo(Cell cell)
        {
            Cell = cell;
        }

        public void ResetOverflow()
        {
            Value = null;
            ContentStyle = null;
            ContentRect = null;
            OverflowOriginOffset = null;
        }

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public Cell Cell
        {
            get { return cell; }
            private set { cell = value; }
        }

        public MixedStyle Style
        {
            // While MergeInfo is set, the merge's style is returned. The setter writes only the
            // local field, which stays hidden until MergeInfo is cleared.
            get {  return IsMerged ? MergeInfo.Style : style; }
            set { style = value; }
        }

        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        public bool IsMerged
        {
            get { return MergeInfo != null; }
        }

        public bool IsMergedStart
        {
            // This is a stored flag set by the caller and is not derived from MergeInfo, so it can
            // disagree with IsMerged.
            get { return merged; }
            set { merged = value; }
        }

        public CellPaintInfo MergeInfo
        {
            get { return mergeInfo; }
            set { mergeInfo = value; }
        }

        public CellStorage CellStorage
        {
            get { return cellStorage; }
            set { cellStorage = value; }
        }

        public CellRange MergeRange
        {
            get { return mergeRange; }
            set { mergeRange = value; }
        }

        public Rectangle MergeRect
        {
            // This throws NullReferenceException when MergeInfo is null, so check IsMerged first.
            get { return MergeInfo.Rect; }
        }

        public bool IsVisible
        {
            get { return visible; }
            set { visible = value; }
        }

        public int? OverflowOriginOffset
        {
            get { return overflowOriginOffset; }
            set { overflowOriginOffset = value; }
        }

        public CellPaintInfo OverflowOriginInfo
        {
            get { return overflowOriginInfo; }
            set { overflowOriginInfo = value; }
        }

        public bool IsContentPainted
        {
            get
            {
                // Reads and writes both go to the overflow origin. Marking any cell in an overflow
                // run as painted therefore marks the run's origin.
                return OverflowOriginInfo != null ? OverflowOriginInfo.IsContentPainted : isContentPainted;
            }
            set
            {
                if (OverflowOriginInfo != null)
                    OverflowOriginInfo.IsContentPainted = value;
                else 
                    isContentPainted = value;
            }
        }

        public object Value
        {
            get
            {
                // The merge is checked before the overflow origin. A merged cell whose owning cell
                // has no CellStorage yields null. The setter only writes the local field, so an
                // assignment has no visible effect while the cell is merged or overflowed.
                return IsMerged ? MergeInfo.Cell.CellStorage?.Value : OverflowOriginInfo != null ? OverflowOriginInfo.Value : value;
            }
            set
            {
                this.value = value;
            }
        }

        public object DisplayValue
        {
            get
            {
                return displayValue;
            }
            set
            {
                displayValue = value;
            }
        }
        
        public Color? OverrideColor
        {
            get { return overrideColor; }
            set { overrideColor = value; }
        }

        public object CellValue
        {
            get
            {
                // Unlike Value, this ignores OverflowOriginInfo and returns the cell's own value.
                return IsMerged ? MergeInfo.Cell.CellStorage?.Value : value;
            }
        }

        public MixedStyle ContentStyle
        {
            get { return OverflowOriginInfo != null ? OverflowOriginInfo.Style : contentStyle; }
            set { contentStyle = value; }
        }

        public Rectangle? ContentRect
        {
            // An overflowed cell reports the origin's Rect here, not the origin's ContentRect.
            get { return OverflowOriginInfo != null ? OverflowOriginInfo.Rect : contentRect; }
            set { contentRect = value; }
        }

        public Rectangle? ClipRect
        {
            // The origin's ClipRect is read, so this follows the chain when the origin has its own
            // origin.
            get { return OverflowOriginInfo != null ? OverflowOriginInfo.ClipRect : clipRect; }
            set { clipRect = value; }
        }
    }
}
