namespace IxvoTran.Diagramming.Silverlight
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Represents a button control with two states (Expanded and Collapsed).
    /// </summary>
    /// 
    [TemplateVisualState(Name = "Collapsed", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Expanded", GroupName = "CommonStates")]
    public class ExpandButton : Button
    {
        /// <summary>
        /// Identifies the Expanded dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandedProperty =
            DependencyProperty.Register(
                "Expanded", 
                typeof(bool), 
                typeof(ExpandButton),
                new PropertyMetadata(true, OnExpandedChanged));

        /// <summary>
        /// Initializes a new instance of the ExpandButton class.
        /// </summary>
        public ExpandButton()
        {
            // Selects the theme style for ExpandButton. That template supplies the Expanded and
            // Collapsed visual states.
            this.DefaultStyleKey = typeof(ExpandButton);
        }

        /// <summary>
        /// Invoked whenever application code or internal processes 
        /// call ApplyTemplate; updates the visual state of the button.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Applies the state that matches the current Expanded value once the template exists.
            // Expanded defaults to true, so a fresh button shows the Expanded state.
            this.UpdateStates(false);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the node, 
        /// that uses this button as template part, is expanded.
        /// </summary>
        public bool Expanded
        {
            get { return (bool)this.GetValue(ExpandedProperty); }
            set { this.SetValue(ExpandedProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the Expanded property changes.
        /// </summary>
        private static void OnExpandedChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ExpandButton button = (ExpandButton)d;
            // Runs on every change of Expanded, whether it comes from code or from a binding.
            button.UpdateStates(true);
        }

        /// <summary>
        /// Updates the visual state of the button.
        /// </summary>
        /// <param name="useTransitions">A value indicating whether
        /// to use state transitions when updating the visual state.</param>
        protected virtual void UpdateStates(bool useTransitions)
        {
            if (Expanded)
                VisualStateManager.GoToState(this, "Expanded", useTransitions);
            else
                VisualStateManager.GoToState(this, "Collapsed", useTransitions);
        }
    }
}
