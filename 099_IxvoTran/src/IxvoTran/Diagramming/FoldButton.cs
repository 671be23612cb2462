/*
 * Keeps a button's template in step with a boolean Folded dependency property. When the template
 * is applied, the button goes to the state matching Folded without animation. Each later change of
 * the property runs the registered callback, which moves to the matching state with transitions.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;

namespace IxvoTran.Diagramming
{
	[TemplateVisualState(Name = "Unfolded", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Folded", GroupName = "CommonStates")]
	public partial class FoldButton : Button
	{

		public FoldButton()
		{
			DefaultStyleKey = typeof(FoldButton);
		}

		protected override void OnApplyTemplate ()
		{
			base.OnApplyTemplate ();
			// Applied without transitions, so the button first shows its current state directly
			// rather than animating into it.
			UpdateStates(false);
		}

		public bool Folded
		{
			get {
				return (bool)GetValue(FoldedProperty);
			}
			set {
				SetValue(FoldedProperty, value);
			}
		}

		/// <summary>
		/// Defaults to false, so a new button shows the state for Folded being false until
		/// something sets it to true.
		/// </summary>
		public static readonly DependencyProperty FoldedProperty = DependencyProperty.Register(
			Strings.tf + uiState12 + uiState13, typeof(bool), typeof(FoldButton), 
				new PropertyMetadata(false, new PropertyChangedCallback(OnFoldedPropertyChanged)));

		private static void OnFoldedPropertyChanged (DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			// The cast holds because the callback is registered only on a property owned by
			// FoldButton.
			FoldButton b = (FoldButton)s;
			b.UpdateStates (true);
		}

		/// <summary>
		/// Transitions to the appropriate state.
		/// </summary>
		/// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
		protected virtual void UpdateStates (bool useTransitions)
		{
			// GoToState uses transitions as useTransitions says.
			if (Folded) {
				VisualStateManager.GoToState (this, Strings.tf + uiState0d + uiState0f, useTransitions);
			} else {
				VisualStateManager.GoToState (this, Strings.tf + uiState0e + uiState10, useTransitions);
			}
		}
	}
}
