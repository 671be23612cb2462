using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.UI.Silverlight
{
    /// <summary>
    /// A window shown inside a <see cref="WindowHost"/>: placed on the host's canvas at
    /// <see cref="Left"/>, <see cref="Top"/>; a modal window dims what lies below it, an animated one
    /// grows in when added and shrinks out when removed. <see cref="Close"/> asks the
    /// <see cref="Closing"/> handlers, then raises <see cref="Closed"/>, on which the host removes it.
    /// </summary>
    public class Window : ContentControl
    {
        /// <summary>The left edge on the host's canvas (the property the host animates).</summary>
        public static readonly DependencyProperty StaticLeftProperty = DependencyProperty.Register("StaticLeft", typeof(double), typeof(Window),
            new PropertyMetadata(0d, (d, e) => Canvas.SetLeft((UIElement)d, (double)e.NewValue)));
        /// <summary>The top edge on the host's canvas (the property the host animates).</summary>
        public static readonly DependencyProperty StaticTopProperty = DependencyProperty.Register("StaticTop", typeof(double), typeof(Window),
            new PropertyMetadata(0d, (d, e) => Canvas.SetTop((UIElement)d, (double)e.NewValue)));
        /// <summary>The width the host animates.</summary>
        public static readonly DependencyProperty StaticWidthProperty = DependencyProperty.Register("StaticWidth", typeof(double), typeof(Window),
            new PropertyMetadata(double.NaN, (d, e) => ((FrameworkElement)d).Width = (double)e.NewValue));
        /// <summary>The height the host animates.</summary>
        public static readonly DependencyProperty StaticHeightProperty = DependencyProperty.Register("StaticHeight", typeof(double), typeof(Window),
            new PropertyMetadata(double.NaN, (d, e) => ((FrameworkElement)d).Height = (double)e.NewValue));
        public static readonly DependencyProperty IsModalProperty = DependencyProperty.Register("IsModal", typeof(bool), typeof(Window), new PropertyMetadata(false));
        public static readonly DependencyProperty IsAnimatedProperty = DependencyProperty.Register("IsAnimated", typeof(bool), typeof(Window), new PropertyMetadata(true));
        public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register("AnimationDuration", typeof(double), typeof(Window), new PropertyMetadata(200d));

        public Window()
        {
            DefaultStyleKey = typeof(Window);
        }

        public double Left
        {
            get { return (double)GetValue(StaticLeftProperty); }
            set { SetValue(StaticLeftProperty, value); }
        }

        public double Top
        {
            get { return (double)GetValue(StaticTopProperty); }
            set { SetValue(StaticTopProperty, value); }
        }

        /// <summary>Gets or sets whether the window dims and blocks the windows below it.</summary>
        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        /// <summary>Gets or sets whether the host animates the window in and out.</summary>
        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        /// <summary>Gets or sets the length of the open and close animations, in milliseconds.</summary>
        public double AnimationDuration
        {
            get { return (double)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        public event EventHandler<ConfirmEventArgs> Closing;

        public event EventHandler<EventArgs> Closed;

        /// <summary>
        /// Closes the window unless a <see cref="Closing"/> handler refuses.
        /// </summary>
        public void Close()
        {
            ConfirmEventArgs e = new ConfirmEventArgs();
            if (Closing != null)
                Closing(this, e);
            if (e.Confirm && Closed != null)
                Closed(this, EventArgs.Empty);
        }

        internal Size ActualSize()
        {
            return new Size(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Called by the host once the window has left its canvas: the content is let go, so that
        /// the element can be shown again in another window (an element has one parent).
        /// </summary>
        internal void DetachContent(Panel host)
        {
            Content = null;
        }
    }
}
