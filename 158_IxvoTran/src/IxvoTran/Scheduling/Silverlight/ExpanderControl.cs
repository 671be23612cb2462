#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;

    public class ExpanderControl : Control
    {
        /// <summary>
        /// Defaults to true, so the right-pointing arrow shows first.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ExpanderControl), new PropertyMetadata(true,        // default value
                       new PropertyChangedCallback(OnIsExpandedChanged)));

        private Path downPath;
        private Path rightPath;

        public ExpanderControl()
        {
            DefaultStyleKey = typeof(ExpanderControl);
        }

        public event EventHandler Expanded;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both parts are optional; a missing one is skipped. Their visibility is set here
            // because IsExpanded may have changed before the template was applied.
            this.downPath = GetTemplateChild("downPath") as Path;
            if (this.downPath != null)
                downPath.Visibility = IsExpanded ? Visibility.Collapsed : Visibility.Visible;

            this.rightPath = GetTemplateChild("rightPath") as Path;
            if (this.rightPath != null)
                rightPath.Visibility = IsExpanded ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Each left click flips the state and goes through the change callback.
            IsExpanded = !IsExpanded;
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        private static void OnIsExpandedChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var expander = d as ExpanderControl;
            expander.OnIsExpandedChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnIsExpandedChanged(bool oldValue, bool newValue)
        {
            // Raised on every change in either direction, before the arrows are updated, so
            // handlers already read the new IsExpanded but still see the old arrow.
            if (Expanded != null)
                Expanded(this, EventArgs.Empty);

            if (this.rightPath != null)
                rightPath.Visibility = newValue ? Visibility.Visible : Visibility.Collapsed;

            if (this.downPath != null)
                downPath.Visibility = newValue ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
