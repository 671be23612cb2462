using Windows.ApplicationModel.DataTransfer;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Animation;
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// When overridden in a derived class, implements logic for 
	/// processing user input to the diagram.
	/// </summary>
	public abstract class Interaction
	{
		/// <summary>
		/// Returns the diagram against which user interaction is processed.
		/// </summary>
		protected Diagram Diagram { get; private set; }

		/// <summary>
		/// Called by Diagram when user presses a mouse button
		/// while the cursor is above the diagram surface.
		/// </summary>
		protected internal abstract bool OnMouseDown(PointerRoutedEventArgs e);
		/// <summary>
		/// Called by Diagram when user moves the mouse
		/// cursor above the diagram surface.
		/// </summary>
		protected internal abstract void OnMouseMove(PointerRoutedEventArgs e);
		/// <summary>
		/// Called by Diagram when user releases
		/// mouse button while the cursor is above the diagram surface.
		/// </summary>
		protected internal abstract void OnMouseUp(PointerRoutedEventArgs e);

		/// <summary>
		/// Returns true by default. Derived classes may override it.
		/// </summary>
		internal virtual bool PreviewMouseDown()
		{
			return true;
		}

		internal virtual void PreviewKeyDown()
		{
		}

		internal virtual void ClearInteractions()
		{
		}

		internal virtual bool supportsPanZoom()
		{
			return true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Interaction"/>
		/// class for a specified diagram control.
		/// </summary>
		protected Interaction(Diagram diagram)	
		{
			// Set once here; the private setter keeps the diagram fixed for this interaction's
			// lifetime.
			this.Diagram = diagram;
		}
	}
}
