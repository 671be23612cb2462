/*
 * Forwards a bindable double offset to a ScrollViewer so that binding can drive scrolling. Each
 * change to Offset runs the callback, which scrolls the viewer on the axis fixed at construction.
 */
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ScrollBinder : FrameworkElement
    {
        private ScrollViewer target;
        private bool horizontal;

        public ScrollBinder(ScrollViewer bindTo, bool horizontal)
        {
            this.target = bindTo;
            this.horizontal = horizontal;
        }

        /// <summary>
        /// The default is 0.0, and the callback runs only when the value changes, so setting the
        /// same offset twice does not scroll again.
        /// </summary>
        public static DependencyProperty OffsetProperty =
            DependencyProperty.Register("Offset", typeof(double), typeof(ScrollBinder),
            new PropertyMetadata(0.0, new PropertyChangedCallback(OnOffsetChanged)));

        static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScrollBinder sb = d as ScrollBinder;
            // A true flag scrolls horizontally and a false flag scrolls vertically.
            if (sb.horizontal)
                sb.target.ScrollToHorizontalOffset((double)e.NewValue);
            else
                sb.target.ScrollToVerticalOffset((double)e.NewValue);
        }

        public double Offset
        {
            get { return (double)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }
    }
}
