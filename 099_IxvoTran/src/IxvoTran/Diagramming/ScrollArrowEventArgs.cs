using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Input;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents data associated with the ScrollArrowPress and ScrollArrowRelease events.
	/// </summary>
	public class ScrollArrowEventArgs : EventArgs
	{
		/// <summary>
		/// Can be replaced through Direction after construction, so handlers may change the
		/// direction that scrolling uses.
		/// </summary>
		ScrollDirection direction;

		/// <summary>
		/// Initializes a new instance of the <b>ScrollArrowEventArgs</b> class with 
		/// the specified arrow direction.
		/// </summary>
		/// <param name="p">Contains the arrow direction.</param>
		public ScrollArrowEventArgs(ScrollDirection p)
		{
			direction = p;
		}

		/// <summary>
		/// Gets or sets the direction associated with the scroll arrow event.
		/// </summary>
		/// <remarks>
		/// The <b>Direction</b> property determines scrolling direction. Setting this property 
		/// defines the direction in which the scrollbars are scrolled after the event is completed.
		/// </remarks>
		public ScrollDirection Direction
		{
			// Returns the last value set, either by the constructor or by a handler.
			get { return direction; }
			set { direction = value; }
		}
	}
}
