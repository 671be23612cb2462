/*
 * Thin wrappers that give pointer position, keyboard focus and collection-change tests one call
 * each over the Windows Runtime XAML APIs.
 */
using System.Runtime.InteropServices.WindowsRuntime;

using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Automation.Peers;


using Windows.Foundation;
using Windows.Foundation.Collections;

namespace IxvoTran.Diagramming
{
	internal static class InteropExtensions
	{
		public static Point GetPositionExt(this PointerRoutedEventArgs e, UIElement relativeTo)
		{
			// The point is measured in relativeTo's coordinate space.
			return e.GetCurrentPoint(relativeTo).Position;
		}

		public static void FocusExt(this Control e)
		{
			// Focus is requested as keyboard focus, so the control may show its keyboard focus
			// visual.
			e.Focus(FocusState.Keyboard);
		}
	}

	internal static class Interop
	{
		/// <summary>
		/// Each test matches exactly one CollectionChange member, and ItemInserted matches none of
		/// them.
		/// </summary>
		public static bool CollectionChanged_IsRemoved(CollectionChange e)
		{
			return e == CollectionChange.ItemRemoved;
		}

		public static bool CollectionChanged_IsChanged(CollectionChange e)
		{
			return e == CollectionChange.ItemChanged;
		}

		public static bool CollectionChanged_IsReset(CollectionChange e)
		{
			return e == CollectionChange.Reset;
		}
	}
}
