using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{

	/// <summary>
	/// Provides adapter for rendering options attached to WPF controls.
	/// </summary>
	public static class RenderOptionsAttached
	{
		/// <summary>
		/// Gets a rendering options object that controls how the items in the Diagram are displayed.
		/// </summary>
		/// <param name="obj">Dependency object.</param>
		/// <returns>The value of the <see cref="RenderOptions" /> dependency property for the specified dependency object.</returns>
		public static RenderOptions GetActiveOptions(DependencyObject obj)
		{
			// Returns null when neither this element nor any ancestor has a value set, since the
			// default metadata value is null.
			return (RenderOptions)obj.GetValue(ActiveOptionsProperty);
		}

		/// <summary>
		/// Sets a rendering options object that controls how the items in the Diagram are displayed.
		/// </summary>
		/// <param name="obj">Dependency object.</param>
		/// <param name="value">Rendering options object.</param>
		public static void SetActiveOptions(DependencyObject obj, RenderOptions value)
		{
			// Because the property is registered with Inherits, a value set on a container reaches
			// every descendant in the visual tree that has no local value of its own.
			obj.SetValue(ActiveOptionsProperty, value);
		}

		///<summary>
		/// Identifies the ActiveOptions attached dependency property.
		///</summary>
		public static readonly DependencyProperty ActiveOptionsProperty =
			DependencyProperty.RegisterAttached("ActiveOptions", typeof(RenderOptions), typeof(RenderOptionsAttached),
				new FrameworkPropertyMetadata(null,
					FrameworkPropertyMetadataOptions.Inherits));
	}

}
