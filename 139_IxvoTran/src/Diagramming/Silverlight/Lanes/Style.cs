using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight.Lanes
{
	/// <summary>
	/// Defines style for cells in table lane.
	/// </summary>
	public class Style : INotifyPropertyChanged
	{
        /// <summary>
        /// New styles start with a white background and four separate 1-wide black border pens, so
        /// changing one pen does not affect the others.
        /// </summary>
        public Style()
		{
            backgroundBrush = Brushes.White;
            leftBorderPen = new Pen(Brushes.Black, 1);
            topBorderPen = new Pen(Brushes.Black, 1);
            rightBorderPen = new Pen(Brushes.Black, 1);
            bottomBorderPen = new Pen(Brushes.Black, 1);
		}

        internal void SaveToXml(XElement element, XmlPersistContext context)
        {
            // The element names are shared with LoadFromXml; renaming one side breaks reading of
            // saved files.
            context.WriteBrush(backgroundBrush, "BackgroundBrush", element);
            context.WritePen(leftBorderPen, "LeftBorderPen", element);
            context.WritePen(topBorderPen, "TopBorderPen", element);
            context.WritePen(rightBorderPen, "RightBorderPen", element);
            context.WritePen(bottomBorderPen, "BottomBorderPen", element);
        }

        internal void LoadFromXml(XElement element, XmlPersistContext context)
        {
            // Loading assigns the fields directly, so no PropertyChanged is raised for the loaded
            // values.
            backgroundBrush = context.ReadBrush("BackgroundBrush", element);
            leftBorderPen = context.ReadPen("LeftBorderPen", element);
            topBorderPen = context.ReadPen("TopBorderPen", element);
            rightBorderPen = context.ReadPen("RightBorderPen", element);
            bottomBorderPen = context.ReadPen("BottomBorderPen", element);
        }

        private void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

		/// <summary>
		/// Gets or sets the background brush for owning cell.
		/// </summary>
		public virtual Brush BackgroundBrush
		{
			get { return backgroundBrush; }
			set 
			{
                // Values are compared by reference; an equal but distinct brush still raises
                // PropertyChanged.
                if (backgroundBrush == value)
                    return;

                backgroundBrush = value;
				RaisePropertyChanged("BackgroundBrush");
			}
		}

		/// <summary>
		/// Gets or sets the pen for owning cell's left border.
		/// </summary>
		public virtual Pen LeftBorderPen
		{
            get { return leftBorderPen; }
			set
			{
                if (leftBorderPen == value)
                    return;

                leftBorderPen = value;
				RaisePropertyChanged("LeftBorderPen");
			}
		}

		/// <summary>
		/// Gets or sets the pen for owning cell's top border.
		/// </summary>
		public virtual Pen TopBorderPen
		{
            get { return topBorderPen; }
			set 
			{
                if (topBorderPen == value)
                    return;

                topBorderPen = value;
				RaisePropertyChanged("TopBorderPen");
			}
		}

		/// <summary>
		/// Gets or sets the pen for owning cell's right border.
		/// </summary>
		public virtual Pen RightBorderPen
		{
            get { return rightBorderPen; }
			set 
			{
                if (rightBorderPen == value)
                    return;

                rightBorderPen = value;
				RaisePropertyChanged("RightBorderPen");
			}
		}

		/// <summary>
		/// Gets or sets the pen for owning cell's bottom border.
		/// </summary>
		public virtual Pen BottomBorderPen
		{
            get { return bottomBorderPen; }
			set 
			{
                if (bottomBorderPen == value)
                    return;

                bottomBorderPen = value;
				RaisePropertyChanged("BottomBorderPen");
			}
		}

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private Brush backgroundBrush;
        private Pen leftBorderPen;
        private Pen topBorderPen;
        private Pen rightBorderPen;
        private Pen bottomBorderPen;
    }

    /// <summary>
    /// Represents a cluster of cells in a grid.
    /// </summary>
    internal class CellClusterStyle : Style
    {
        /// <summary>
        /// Applies one style to the inclusive rectangle columnStart..columnEnd by rowStart..rowEnd.
        /// It subscribes to grid.Invalidated until the grid is next invalidated.
        /// </summary>
        public CellClusterStyle(Grid grid, int columnStart, int columnEnd, int rowStart, int rowEnd)
        {
            this.grid = grid;
            this.grid.Invalidated += OnGridInvalidated;
            this.columnStart = columnStart;
            this.columnEnd = columnEnd;
            this.rowStart = rowStart;
            this.rowEnd = rowEnd;
            valid = true;
        }

        /// <summary>
        /// Gets or sets a brush used to paint the background of this cluster.
        /// </summary>
        /// <remarks>
        /// The background of the first cell in the area spanned by the cluster is returned. 
        /// Setting the background changes the backgrounds of all cells inside the specified region.
        /// </remarks>
        public override Brush BackgroundBrush
        {
            get
            {
                // After the grid's structure changes the stored indices may no longer address the
                // same cells, so every access throws once invalidated.
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                // The getter reports only the top-left cell; cells may differ if they were changed
                // individually.
                return grid[columnStart, rowStart].Style.BackgroundBrush;
            }

            set
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                // Each cell's own style is updated, so each cell raises its own notification; the
                // cluster raises none.
                for (int c = columnStart; c <= columnEnd; ++c)
                    for (int r = rowStart; r <= rowEnd; ++r)
                        grid[c, r].Style.BackgroundBrush = value;
            }
        }

        /// <summary>
        /// Gets or sets a pen used to paint the left border of cells inside this cluster.
        /// </summary>
        /// <remarks>
        /// The pen of the first cell in the area spanned by the cluster is returned. 
        /// Setting the pen changes the border of all cells inside the specified region.
        /// </remarks>
        public override Pen LeftBorderPen
        {
            get
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                return grid[columnStart, rowStart].Style.LeftBorderPen;
            }

            set
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                for (int c = columnStart; c <= columnEnd; ++c)
                    for (int r = rowStart; r <= rowEnd; ++r)
                        grid[c, r].Style.LeftBorderPen = value;
            }
        }

        /// <summary>
        /// Gets or sets a pen used to paint the top border of cells inside this cluster.
        /// </summary>
        /// <remarks>
        /// The pen of the first cell in the area spanned by the cluster is returned. 
        /// Setting the pen changes the border of all cells inside the specified region.
        /// </remarks>
        public override Pen TopBorderPen
        {
            get
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                return grid[columnStart, rowStart].Style.TopBorderPen;
            }

            set
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                for (int c = columnStart; c <= columnEnd; ++c)
                    for (int r = rowStart; r <= rowEnd; ++r)
                        grid[c, r].Style.TopBorderPen = value;
            }
        }

        /// <summary>
        /// Gets or sets a pen used to paint the right border of cells inside this cluster.
        /// </summary>
        /// <remarks>
        /// The pen of the first cell in the area spanned by the cluster is returned. 
        /// Setting the pen changes the border of all cells inside the specified region.
        /// </remarks>
        public override Pen RightBorderPen
        {
            get
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                return grid[columnStart, rowStart].Style.RightBorderPen;
            }

            set
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                for (int c = columnStart; c <= columnEnd; ++c)
                    for (int r = rowStart; r <= rowEnd; ++r)
                        grid[c, r].Style.RightBorderPen = value;
            }
        }

        /// <summary>
        /// Gets or sets a pen used to paint the bottom border of cells inside this cluster.
        /// </summary>
        /// <remarks>
        /// The pen of the first cell in the area spanned by the cluster is returned. 
        /// Setting the pen changes the border of all cells inside the specified region.
        /// </remarks>
        public override Pen BottomBorderPen
        {
            get
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                return grid[columnStart, rowStart].Style.BottomBorderPen;
            }

            set
            {
                if (!valid)
                {
                    throw new System.InvalidOperationException(
                      "Cannot query or modify the state of a cell cluster after " +
                      "its underlying grid's structure has changed.");
                }

                for (int c = columnStart; c <= columnEnd; ++c)
                    for (int r = rowStart; r <= rowEnd; ++r)
                        grid[c, r].Style.BottomBorderPen = value;
            }
        }

        private void OnGridInvalidated(object sender, System.EventArgs e)
        {
            // Invalidation is one-way; nothing sets valid back to true, so the cluster stays
            // unusable and a new one must be made.
            valid = false;
            grid.Invalidated -= OnGridInvalidated;
        }

        private Grid grid;
        private int columnStart;
        private int columnEnd;
        private int rowStart;
        private int rowEnd;
        private bool valid;
    }
}
