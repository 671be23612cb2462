#if UWP
using Windows.UI.Xaml;

// The root of the visual tree in the UWP flavour, written from its caller: 137's NodeListView
// looks among the elements under the pointer, from this root, for the diagram a node is dropped
// on. A UWP application keeps no root visual itself: the root is its window's content.
namespace IxvoTran
{
	public static partial class Utilities
	{
		/// <summary>
		/// Gets the root element of the application's visual tree.
		/// </summary>
		public static UIElement GetRootVisual(Application application)
		{
			return Window.Current.Content;
		}
	}
}
#endif
