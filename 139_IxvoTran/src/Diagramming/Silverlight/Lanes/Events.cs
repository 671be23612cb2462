using System;

namespace IxvoTran.Diagramming.Silverlight.Lanes
{
    /// <summary>
    /// Contains arguements for events related with grid row or column headers.
    /// </summary>
    public class GridHeaderEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of thhe GridHeaderEventArgs class.
        /// </summary>
        /// <param name="header">Header instance.</param>
        /// <param name="presenter">LaneGridHeaderPresenter instance that represents the header.</param>
        internal GridHeaderEventArgs(
            Header header,
            LaneGridHeaderPresenter presenter)
        {
            // Both values are fixed at construction; the private setters keep handlers from
            // replacing them.
            this.Header = header;
            this.Presenter = presenter;
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>Header instance..</value>
        public Header Header { get; private set; }

        /// <summary>
        /// Gets the presenter.
        /// </summary>
        /// <value>LaneGridHeaderPresenter instance.</value>
        public LaneGridHeaderPresenter Presenter { get; private set; }
    }

    /// <summary>
    /// Contains arguements for events related with LaneGrid cells.
    /// </summary>
    public class GridCellEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of thhe GridCellEventArgs class.
        /// </summary>
        /// <param name="cell">Cell instance.</param>
        /// <param name="presenter">LaneGridCellPresenter instance that represents the cell.</param>
        internal GridCellEventArgs(
            ICell cell, 
            LaneGridCellPresenter presenter)
        {
            // Both values are fixed at construction; the private setters keep handlers from
            // replacing them.
            this.Cell = cell;
            this.Presenter = presenter;
        }

        /// <summary>
        /// Gets the cell.
        /// </summary>
        /// <value>Cell instance.</value>
        public ICell Cell { get; private set; }

        /// <summary>
        /// Gets the presenter.
        /// </summary>
        /// <value>LaneGridCellPresenter instance.</value>
        public LaneGridCellPresenter Presenter { get; private set; }
    }
}
