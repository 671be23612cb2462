using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The hidden window Diagram.CreateImage lays the diagram out in when it renders through a
	/// window. Written from its caller (Diagram.RenderImageThroughWindow).
	/// </summary>
	internal class WindowRenderContext
	{
		/// <summary>The diagram being rendered.</summary>
		internal Diagram diagram;

		/// <summary>The window the diagram is laid out in.</summary>
		internal Window window;

		/// <summary>Keeps the window hidden once it has loaded its content.</summary>
		internal void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
			if (window != null)
				window.Visibility = Visibility.Hidden;
		}
	}
}
