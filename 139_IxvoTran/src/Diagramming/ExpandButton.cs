/*
 * Button that carries a boolean Expanded dependency property and shows it through the Expanded and
 * Collapsed visual states of its template. The state is snapped into place when the template is
 * applied, and each later value change animates to the matching state through the property
 * callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming
{
    [TemplateVisualState(Name = "Collapsed", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Expanded", GroupName = "CommonStates")]
    public class ExpandButton : Button
    {
        /// <summary>
        /// Defaults to true, so a button with no value set starts in the Expanded state.
        /// </summary>
        public static readonly DependencyProperty ExpandedProperty =
            DependencyProperty.Register(
              "Expanded",
              typeof(bool),
              typeof(ExpandButton),
              new PropertyMetadata(true, OnExpandedChanged));

        public ExpandButton()
        {
            this.DefaultStyleKey = typeof(ExpandButton);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Snaps to the current state without transitions so the freshly applied template shows
            // it at once rather than animating into it.
            UpdateStates(false);
        }

        public bool Expanded
        {
            get { return (bool)GetValue(ExpandedProperty); }
            set { SetValue(ExpandedProperty, value); }
        }

        private static void OnExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExpandButton button = (ExpandButton)d;

            button.UpdateStates(true);
        }

        /// <summary>
        /// Update the current state of the control.
        /// </summary>
        /// <param name="useTransitions">True to use transitions when updating the visual state, false to snap directly to the new visual state.</param>
        protected virtual void UpdateStates(bool useTransitions)
        {
            if (this.Expanded)
                VisualStateManager.GoToState(this, "Expanded", useTransitions);
            else
                VisualStateManager.GoToState(this, "Collapsed", useTransitions);
        }
    }
}
