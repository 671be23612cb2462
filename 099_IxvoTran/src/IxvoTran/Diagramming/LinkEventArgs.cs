using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/LinkEventArgs.cs (other platform's copy), ported to GDI+ types.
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
		private PointF mousePosition;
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
			: this(link, new PointF(), 0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the LinkEventArgs class.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="mousePosition"></param>
		/// <param name="adjustmentHandle"></param>
		public LinkEventArgs(DiagramLink link, PointF mousePosition, int adjustmentHandle)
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
		public LinkEventArgs(DiagramLink link, PointF mousePosition, MouseButton mouseButton)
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
		public PointF MousePosition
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
}
