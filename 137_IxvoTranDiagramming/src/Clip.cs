using System.ComponentModel;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents an attached property used to clip the element to its bounds.
	/// </summary>
	/// <remarks>
	/// This class is not intended for direct use in code. Its only purpose is to
	/// support attached property ToBounds.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Clip
	{
		/// <summary>
		/// Identifies the <c>ToBounds</c> dependency property.
		/// </summary>
		public static readonly DependencyProperty ToBoundsProperty =
			DependencyProperty.RegisterAttached(
				global::c.hj(18201),
				typeof(bool),
				typeof(Clip),
				new PropertyMetadata(
					false,
					new PropertyChangedCallback(CoerceClip)));

		/// <summary>
		/// Returns <c>ToBounds</c> attached property value.
		/// </summary>
		public static bool GetToBounds(DependencyObject element)
		{
			return (bool)element.GetValue(ToBoundsProperty);
		}

		/// <summary>
		/// Sets <c>ToBounds</c> attached property value.
		/// </summary>
		public static void SetToBounds(DependencyObject element, bool value)
		{
			element.SetValue(ToBoundsProperty, value);
		}

		/// <summary>
		/// This runs on every change of ToBounds, including true to false. Each call keeps a
		/// single Loaded and a single SizeChanged handler attached to the element.
		/// </summary>
		private static void CoerceClip(
			DependencyObject e,
			DependencyPropertyChangedEventArgs args)
		{
			FrameworkElement fe = e as FrameworkElement;
			if (fe == null)
			{
				return;
			}
			// The clip is applied at once. ActualWidth and ActualHeight may still be zero before
			// layout, which the Loaded handler then corrects.
			Clip.Update(fe);
			FrameworkElement frameworkElement = fe as FrameworkElement;
			if (frameworkElement != null)
			{
				frameworkElement.Loaded -= Clip.OnLoaded;
				frameworkElement.Loaded += Clip.OnLoaded;
			}
			// Resizing rebuilds the clip so it tracks the current size, for example 200x100 gives
			// Rect(0,0,200,100).
			fe.SizeChanged -= Clip.OnSizeChanged;
			fe.SizeChanged += Clip.OnSizeChanged;
		}

		private static void OnLoaded(object sender, RoutedEventArgs e)
		{
			Clip.Update((FrameworkElement)sender);
		}

		private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			Clip.Update((FrameworkElement)sender);
		}

		private static void Update(FrameworkElement e)
		{
			if (Clip.GetToBounds(e))
			{
				e.Clip = new RectangleGeometry
				{
					Rect = new global::Windows.Foundation.Rect(
						0,
						0,
						e.ActualWidth,
						e.ActualHeight)
				};
			}
			else
			{
				// Clearing the clip removes the bounds clip when ToBounds is false.
				e.Clip = null;
			}
		}
	}
}
