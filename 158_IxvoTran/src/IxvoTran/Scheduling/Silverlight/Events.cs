using System;
using System.Windows;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
	/// <summary>
	/// Describes an event that is charged with a DateTime.
	/// </summary>
	public class DateEventArgs : System.EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DateEventArgs"/> class.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="bounds">The bounds.</param>
		internal DateEventArgs(DateTime date, Rect bounds)
		{
			bounds_ = bounds;
			date_ = date;
			// Index is -1 when no index applies, since this constructor takes none.
			index_ = -1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DateEventArgs"/> class.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <param name="bounds">The bounds.</param>
		/// <param name="index">The index.</param>
        internal DateEventArgs(DateTime date, Rect bounds, int index)
		{
			bounds_ = bounds;
			date_ = date;
			// Index is stored as given, with no range check.
			index_ = index;
		}

		/// <summary>
		/// Gets the bounds.
		/// </summary>
		public Rect Bounds
		{
			get { return bounds_; }
		}

		/// <summary>
		/// Gets the Date.
		/// </summary>
		public DateTime Date
		{
			get { return date_; }
		}

		/// <summary>
		/// Gets the index.
		/// </summary>
		public int Index
		{
			get { return index_; }
		}

		private Rect bounds_;
		private DateTime date_;
		private int index_;
#if !SILVERLIGHT

		/// <summary>
		/// Initializes a new instance of the <see cref="DateEventArgs"/> class for a click on a
		/// date with the given mouse button states and click count.
		/// </summary>
		internal DateEventArgs(DateTime date, Rect bounds, System.Windows.Input.MouseButtonState leftButton,
			System.Windows.Input.MouseButtonState middleButton, System.Windows.Input.MouseButtonState rightButton, int clicks)
			: this(date, bounds)
		{
			LeftButton = leftButton;
			MiddleButton = middleButton;
			RightButton = rightButton;
			Clicks = clicks;
		}

		/// <summary>
		/// Gets the state of the left mouse button.
		/// </summary>
		public System.Windows.Input.MouseButtonState LeftButton { get; private set; }

		/// <summary>
		/// Gets the state of the middle mouse button.
		/// </summary>
		public System.Windows.Input.MouseButtonState MiddleButton { get; private set; }

		/// <summary>
		/// Gets the state of the right mouse button.
		/// </summary>
		public System.Windows.Input.MouseButtonState RightButton { get; private set; }

		/// <summary>
		/// Gets the number of clicks.
		/// </summary>
		public int Clicks { get; private set; }
#endif
	}

	/// <summary>
	/// Describes an event that is charged with a DateTime, that is associated with a resource.
	/// </summary>
	public class ResourceDateEventArgs : DateEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceDateEventArgs"/> class.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="date">The date.</param>
		/// <param name="bounds">The bounds.</param>
		/// <param name="index">The index.</param>
		internal ResourceDateEventArgs(Resource resource, DateTime date, Rect bounds, int index) : base(date, bounds, index)
		{
			// Stored as given; Resource may be null if the caller passes null.
			resource_ = resource;
		}

		/// <summary>
		/// Gets the Resource associated with this event.
		/// </summary>
		public Resource Resource
		{
			get { return resource_; }
		}

		private Resource resource_;
	}

}
