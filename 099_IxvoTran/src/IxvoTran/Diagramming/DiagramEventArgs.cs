using System;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Args.cs (Silverlight copy: mouse button and
	// position), ported to GDI+; the drawing form (graphics and two rectangles) is written from
	// its caller, Diagram's shared drawEventArgs.
	/// <summary>
	/// Provides data for events that refer to the whole diagram: clicks on an empty spot, and the
	/// custom drawing of the diagram background and foreground.
	/// </summary>
	public class DiagramEventArgs : EventArgs
	{
		private MouseButton mouseButton;
		private PointF mousePosition;
		private IGraphics graphics;
		private RectangleF clipRect;
		private RectangleF visibleRect;

		/// <summary>
		/// Initializes a new instance for a mouse event.
		/// </summary>
		public DiagramEventArgs(MouseButton mouseButton, PointF mousePosition)
		{
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
		}

		/// <summary>
		/// Initializes a new instance for a drawing event.
		/// </summary>
		public DiagramEventArgs(IGraphics graphics, RectangleF clipRect, RectangleF visibleRect)
		{
			this.graphics = graphics;
			this.clipRect = clipRect;
			this.visibleRect = visibleRect;
		}

		/// <summary>
		/// Gets the mouse button that was pressed.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
			set { mouseButton = value; }
		}

		/// <summary>
		/// Gets the position of the mouse pointer, in diagram coordinates.
		/// </summary>
		public PointF MousePosition
		{
			get { return mousePosition; }
			set { mousePosition = value; }
		}

		/// <summary>
		/// Gets the surface to draw on.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
			internal set { graphics = value; }
		}

		/// <summary>
		/// Gets the part of the diagram that is being redrawn.
		/// </summary>
		public RectangleF ClipRect
		{
			get { return clipRect; }
			internal set { clipRect = value; }
		}

		/// <summary>
		/// Gets the part of the diagram that is visible in the view.
		/// </summary>
		public RectangleF VisibleRect
		{
			get { return visibleRect; }
			internal set { visibleRect = value; }
		}
	}
}
