/*
 * A Button whose pointer handling can be turned off through the Clickable dependency property,
 * which defaults to true. When it is off, press, release, enter and exit skip the base Button
 * logic. Press and release are always left unhandled so they keep routing to parent elements.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace IxvoTran.Diagramming
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DiagramTabItemButton : Button
	{
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			if (Clickable)
				base.OnPointerPressed(e);

			// This runs even after base handling, so the press still reaches ancestor handlers.
			e.Handled = false;
		}

		protected override void OnPointerReleased(PointerRoutedEventArgs e)
		{
			if (Clickable)
				base.OnPointerReleased(e);

			// Cleared for the same reason as in OnPointerPressed, so the release also reaches
			// parents.
			e.Handled = false;
		}

		protected override void OnPointerEntered(PointerRoutedEventArgs e)
		{
			if (Clickable)
				base.OnPointerEntered(e);
		}

		protected override void OnPointerExited(PointerRoutedEventArgs e)
		{
			if (Clickable)
				base.OnPointerExited(e);
		}

		public bool Clickable
		{
			get { return (bool)GetValue(ClickableProperty); }
			set { SetValue(ClickableProperty, value); }
		}

		public static readonly DependencyProperty ClickableProperty =
			DependencyProperty.Register(
				"Clickable",
				typeof(bool),
				typeof(DiagramTabItemButton),
				new PropertyMetadata(true));
	}
}
