using System;
using System.Drawing;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// The item that holds a tree of components (a CompositeNode): it redraws them, keeps the
	/// focused component and runs their timers. Written from its callers (ComponentBase,
	/// ButtonComponent's repeat timer, ComponentEventArgs).
	/// </summary>
	public interface IComponentHost
	{
		/// <summary>
		/// Redraws a rectangle given in the host's component coordinates.
		/// </summary>
		void Invalidate(RectangleF rect);

		/// <summary>
		/// Gets or sets the component that receives the keyboard input.
		/// </summary>
		ComponentBase FocusedComponent { get; set; }

		/// <summary>
		/// Starts a timer that calls the handler every <paramref name="interval"/> milliseconds
		/// and returns it, for StopTimer.
		/// </summary>
		object StartTimer(int interval, EventHandler handler);

		/// <summary>
		/// Stops a timer StartTimer returned.
		/// </summary>
		void StopTimer(object timer);

		/// <summary>
		/// Gets the unit of measure of the components' coordinates.
		/// </summary>
		MeasureUnit MeasureUnit { get; }
	}
}
