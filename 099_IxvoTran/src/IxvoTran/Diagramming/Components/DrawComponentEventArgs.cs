using System;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Provides data for the events raised when a component is drawn, so that a handler can draw
	/// over it. Written from its caller, DrawButtonEventArgs.
	/// </summary>
	public class DrawComponentEventArgs : EventArgs
	{
		private IGraphics graphics;
		private ComponentBase component;

		public DrawComponentEventArgs(IGraphics graphics, ComponentBase component)
		{
			this.graphics = graphics;
			this.component = component;
		}

		/// <summary>
		/// Gets the graphics the component is drawn on.
		/// </summary>
		public IGraphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets the drawn component.
		/// </summary>
		public ComponentBase Component
		{
			get { return component; }
		}
	}
}
