using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// A dock window: docked to a side of the <see cref="DockControl"/>, placed in a
    /// <see cref="DockContainer"/> or floating. It shows the selected tab under a caption, and its
    /// tabs at the bottom when it holds more than one. A window without tabs collapses.
    /// </summary>
    [TemplatePart(Name = "PART_Caption", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_TabBar", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_Footer", Type = typeof(FrameworkElement))]
    public class DockWindow : DockWindowBase
    {
        internal FrameworkElement captionBorder;
        internal FrameworkElement tabBar;
        internal FrameworkElement footerBorder;
        Point captionPressPoint;
        bool captionPressed;

        static DockWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockWindow), new FrameworkPropertyMetadata(typeof(DockWindow)));
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            captionBorder = GetTemplateChild("PART_Caption") as FrameworkElement;
            tabBar = GetTemplateChild("PART_TabBar") as FrameworkElement;
            footerBorder = GetTemplateChild("PART_Footer") as FrameworkElement;

            if (captionBorder != null)
            {
                captionBorder.MouseLeftButtonDown += OnCaptionMouseDown;
                captionBorder.MouseMove += OnCaptionMouseMove;
                captionBorder.MouseLeftButtonUp += OnCaptionMouseUp;
            }
        }

        private void OnCaptionMouseDown(object sender, MouseButtonEventArgs e)
        {
            captionPressPoint = e.GetPosition(this);
            captionPressed = captionBorder.CaptureMouse();
        }

        /// <summary>
        /// Dragging the caption more than 5 pixels floats the selected tab, as dragging a tab does.
        /// </summary>
        private void OnCaptionMouseMove(object sender, MouseEventArgs e)
        {
            if (!captionPressed)
                return;

            Point position = e.GetPosition(this);
            if (Math.Abs(position.X - captionPressPoint.X) > 5 || Math.Abs(position.Y - captionPressPoint.Y) > 5)
            {
                captionPressed = false;
                captionBorder.ReleaseMouseCapture();
                if (CurrentInstance != null && !IsParentAnimationInProgress)
                    CurrentInstance.DoHostFloat(this, SelectedIndex, captionPressPoint);
            }
        }

        private void OnCaptionMouseUp(object sender, MouseButtonEventArgs e)
        {
            captionPressed = false;
            captionBorder.ReleaseMouseCapture();
        }

        /// <summary>
        /// A dock window is shown only while it holds tabs.
        /// </summary>
        internal override void OnItemCountChanged()
        {
            IsCollapsed = Items.Count == 0;
        }

        internal override DockElement CreateClone()
        {
            DockWindow window = new DockWindow();
            CopyFrom(window);
            return window;
        }
    }
}
