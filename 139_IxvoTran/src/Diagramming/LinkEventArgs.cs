using System;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides information about events that refer to a link.
	/// </summary>
	public class LinkEventArgs : System.EventArgs 
	{
		/// <summary>
		/// Left at its default unless the MouseButton overload is used.
		/// </summary>
		private MouseButton mouseButton;
		private DiagramLink link;
		private Point mousePosition;
		/// <summary>
		/// An integer handle index rather than an enum; 0 comes from the link-only constructor and
		/// -1 from the mouse-button constructor.
		/// </summary>
		private int adjustmentHandle;

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		public LinkEventArgs(DiagramLink link)
			: this(link, new Point(), 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="mousePosition"></param>
		/// <param name="adjustmentHandle"></param>
		public LinkEventArgs(DiagramLink link, Point mousePosition, int adjustmentHandle)
		{
			this.link = link;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="mousePosition"></param>
		/// <param name="mouseButton"></param>
		public LinkEventArgs(DiagramLink link, Point mousePosition, MouseButton mouseButton)
		{
			this.link = link;
			this.mousePosition = mousePosition;
			this.mouseButton = mouseButton;
			// -1 marks that no adjustment handle is involved, unlike the link-only constructor,
			// which passes 0.
			this.adjustmentHandle = -1;
		}

		/// <summary>
		/// Gets the pressed/released mouse button in case this event was
		/// triggered by mouse activity.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}

		/// <summary>
		/// Gets the link this event refers to.
		/// </summary>
		public DiagramLink Link
		{
			get { return link; }
		}

		/// <summary>
		/// Gets the mouse position in client coordinates, in case the event
		/// was triggered by mouse activity.
		/// </summary>
		public Point MousePosition
		{
			get { return mousePosition; }
			set { mousePosition = value; }
		}

		/// <summary>
		/// Gets the adjustment handle being manipulated, in case this event
		/// was fired during modification of an adjustment handle.
		/// </summary>
		public int AdjustmentHandle
		{
			// A handler must treat -1 as no handle; 0 can be either the first handle or the
			// link-only default.
			get { return adjustmentHandle; }
			set { adjustmentHandle = value; }
		}
	}

    /// <summary>
    /// Provides information about events that refer to a virtual link.
    /// </summary>
    public class VirtualLinkEventArgs : LinkEventArgs
    {
        /// <summary>
        /// Uses the link-only constructor, so MousePosition is the default point and
        /// AdjustmentHandle is 0.
        /// </summary>
        public VirtualLinkEventArgs(DiagramLink link, object dataItem)
            : base(link)
        {
            DataItem = dataItem;
        }

        /// <summary>
        /// Gets the data item associated with the virtual link.
        /// </summary>
        public object DataItem { get; set; }
    }
}
