/*
 * Keeps a button's template in step with a boolean Expanded dependency property. The default style
 * is found through the ExpandButton type key. When the template is applied, the button goes to the
 * state matching Expanded without animation. Each later change of the property runs the registered
 * callback, which moves to the matching state with transitions.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;

namespace IxvoTran.Diagramming
{
	[TemplateVisualState(Name = "Expanded", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Collapsed", GroupName = "CommonStates")]
	public partial class ExpandButton : Button
	{

		public ExpandButton()
		{
			DefaultStyleKey = typeof(ExpandButton);
		}

		protected override void OnApplyTemplate ()
		{
			base.OnApplyTemplate ();
			// Applied without transitions, so the button first shows its current state directly
			// rather than animating into it.
			UpdateStates(false);
		}

		public bool Expanded
		{
			get {
				return (bool)GetValue(ExpandedProperty);
			}
			set {
				SetValue(ExpandedProperty, value);
			}
		}

		/// <summary>
		/// Defaults to true, so a new button shows the state for Expanded being true until
		/// something sets it to false.
		/// </summary>
		public static readonly DependencyProperty ExpandedProperty = DependencyProperty.Register(
			Strings.tf + uiState0f + uiState10, typeof(bool), typeof(ExpandButton), 
				new PropertyMetadata(true, new PropertyChangedCallback(OnExpandedPropertyChanged)));

		private static void OnExpandedPropertyChanged (DependencyObject s, DependencyPropertyChangedEventArgs e)
		{
			ExpandButton b = (ExpandButton)s;
			b.UpdateStates (true);
		}

		/// <summary>
		/// Transitions to the appropriate state.
		/// </summary>
		/// <param name="useTransitions">if set to <c>true</c> use transitions.</param>
		protected virtual void UpdateStates (bool useTransitions)
		{
			// GoToState uses transitions as useTransitions says.
			if (Expanded) {
				VisualStateManager.GoToState (this, Strings.tf + uiState0c + uiState0e, useTransitions);
			} else {
				VisualStateManager.GoToState (this, Strings.tf + uiState0b + uiState0a, useTransitions);
			}
		}
	}
}
