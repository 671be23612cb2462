using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Provides data for the event that lets a handler paint the control hosted by a
	/// <see cref="ControlNode"/> where the control itself cannot be drawn (printing, export).
	/// </summary>
	public class PaintControlEventArgs : EventArgs
	{
		internal PaintControlEventArgs(IGraphics graphics, Control control, RectangleF paintRect)
		{
			this.graphics = graphics;
			this.control = control;
			this.paintRect = paintRect;
		}

		/// <summary>
		/// Gets the graphics surface to paint on, in the diagram's unit.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets the hosted control.
		/// </summary>
		public Control Control
		{
			get { return control; }
		}

		/// <summary>
		/// Gets the rectangle the control takes up, in the diagram's unit.
		/// </summary>
		public RectangleF PaintRect
		{
			get { return paintRect; }
		}

		/// <summary>
		/// Gets or sets whether the handler painted the control, so that the default image of it
		/// is not drawn.
		/// </summary>
		public bool Handled { get; set; }

		private IGraphics graphics;
		private Control control;
		private RectangleF paintRect;
	}
}
