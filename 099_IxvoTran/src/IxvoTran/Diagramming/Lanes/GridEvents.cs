#if WPF
using System;
using System.Windows;
#else
using System;
using Windows.Foundation;
#endif

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Contains information about a grid header.
	/// </summary>
	public class GridHeaderEventArgs : EventArgs
	{
        public LaneGridHeaderPresenter Presenter { get; private set; }
        public Header Header { get; private set; }

        internal GridHeaderEventArgs(Header header, LaneGridHeaderPresenter presenter)
		{
			Header = header;
            this.Presenter = presenter;
		}
	}

	/// <summary>
	/// Contains information about a grid cell.
	/// </summary>
	public class GridCellEventArgs : EventArgs
	{
        public LaneGridCellPresenter Presenter { get; private set; }
        public ICell Cell { get; private set; }

        internal GridCellEventArgs(ICell cell, LaneGridCellPresenter presenter)
		{
			Cell = cell;
            this.Presenter = presenter;
		}
	}
}
