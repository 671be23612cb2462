using IxvoTran.Drawing;
using System.Drawing;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a property set of a TableNode object.
    /// </summary>
    public class TableNodeProperties : DiagramNodeProperties
    {
        /// <summary>
        /// Gets or sets the height of the caption rectangle.
        /// </summary>
        public float CaptionHeight;

        internal CellFrameStyle FrameStyle;
        
        /// <summary>
        /// Gets or sets the default width of the columns in the node.
        /// </summary>
        public float ColumnWidth;

        /// <summary>
        /// Gets or sets the index of the row that is currently 
        /// scrolled at the top of the viewable area.
        /// </summary>
        public int CurrScrollRow;

        internal TableConnectionStyle ConnectionStyle;
        internal Image BackgroundImage;
        internal IxvoTran.Drawing.ImageAlign ImageAlignment;

        /// <summary>
        /// Gets or sets the default height of the rows in the table.
        /// </summary>
        public float RowHeight;

        /// <summary>
        /// Gets or sets a value indicating whether the table is scrollable.
        /// </summary>
        public bool Scrollable;

        internal bool ShowHeaders;
        internal bool ShowGrid;
        internal SimpleShape CellShape;

        /// <summary>
        /// Gets or sets the default brush for the text of each 
        /// cell that has no text style defined.
        /// </summary>
        public IxvoTran.Drawing.Brush CellTextBrush;

        internal bool ShowCellText;
        internal CustomDraw CustomDrawer;
        internal IxvoTran.Drawing.Brush CellBrush;
        internal IxvoTran.Drawing.Pen BorderPen;

        /// <summary>
        /// Initializes a new instance of the TableNodeProperties class.
        /// </summary>
        public TableNodeProperties()
        {
            // A null cell brush is the starting state, the same state FreeResources returns the
            // set to.
            CellBrush = null;
        }

        /// <summary>
        /// Frees all unmanaged resources held by this set of properties.
        /// </summary>
        public override void FreeResources()
        {
            // Base-class resources are released first, before this set clears its own references.
            base.FreeResources();
            // Garbage collection is forced only when an image was actually held, so repeated calls
            // on an already freed set skip the collection.
            if (BackgroundImage != null)
            {
                // Dropping the only reference here lets the collection that follows reclaim the
                // image's native bitmap memory.
                BackgroundImage = null;
                Utilities.CollectGarbage();
            }

            // Cleared on every call, whether or not an image was present, so the set holds no cell
            // brush after freeing.
            CellBrush = null;
        }
    }
}
