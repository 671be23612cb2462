using System;

namespace IxvoTran.Diagramming.Lanes
{
	/// <summary>
	/// Provides data for the GridHeaderFormattedEventHandler.
	/// </summary>
	public class GridHeaderEventArgs : EventArgs
	{
		// internal constructor
		internal GridHeaderEventArgs(Header header, LaneGridHeaderPresenter presenter)
		{
			// Private setters keep the header and the presenter fixed for the lifetime of the
			// arguments.
			this.Header = header;
			this.Presenter = presenter;
		}

		/// <summary>
		/// Gets the represented header.
		/// </summary>
		public Header Header { get; private set; }

		/// <summary>
		/// Gets the lane presenter to which this header belongs.
		/// </summary>
		public LaneGridHeaderPresenter Presenter { get; private set; }
	}
}
