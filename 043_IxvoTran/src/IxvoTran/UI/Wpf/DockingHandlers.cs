using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace IxvoTran.UI.Wpf
{
    [TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockCenter", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockBottom", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockTop", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockRight", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockLeft", Type = typeof(Border))]
    internal class DockingHandlers : ContentControl
    {
        DockControl m_dockControl;

        private Border m_dockSideLeft;

        private Border m_dockSideTop;

        private Border m_dockCenter;

        private Border m_dockSideRight;

        private Border m_dockBottom;

        private Border m_dockTop;

        private Border m_dockRight;

        private Border m_dockSideBottom;

        private Border m_dockLeft;

        bool m_templateApplied = false;

        public DockingHandlers(DockControl dockControl, Window floatingWindow)
        {
            DockControl = dockControl;

            VerticalAlignment = System.Windows.VerticalAlignment.Top;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Style = m_dockControl.InnerHandlersStyle;

            VerticalTabVisibility = Visibility.Collapsed;
        }

        public static readonly DependencyProperty TabDockVisibilityProperty =
            DependencyProperty.Register("TabDockVisibility", typeof(bool), typeof(DockingHandlers), new PropertyMetadata(true));

        public static readonly DependencyProperty HorizontalTabVisibilityProperty =
            DependencyProperty.Register("HorizontalTabVisibility", typeof(Visibility), typeof(DockingHandlers), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty VerticalTabVisibilityProperty =
            DependencyProperty.Register("VerticalTabVisibility", typeof(Visibility), typeof(DockingHandlers), new PropertyMetadata(Visibility.Visible));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            m_dockLeft = this.GetTemplateChild("PART_DockLeft") as Border;
            m_dockTop = this.GetTemplateChild("PART_DockTop") as Border;
            m_dockRight = this.GetTemplateChild("PART_DockRight") as Border;
            m_dockBottom = this.GetTemplateChild("PART_DockBottom") as Border;
            m_dockSideLeft = this.GetTemplateChild("PART_DockSideLeft") as Border;
            m_dockSideTop = this.GetTemplateChild("PART_DockSideTop") as Border;
            m_dockSideRight = this.GetTemplateChild("PART_DockSideRight") as Border;
            m_dockSideBottom = this.GetTemplateChild("PART_DockSideBottom") as Border;
            m_dockCenter = this.GetTemplateChild("PART_DockCenter") as Border;

            m_templateApplied = true;
        }

        /// <summary>
        /// Determines which feedback to display for inner handlers.
        /// </summary>
        internal string GetIndicatedHandlerName()
        {
            if (m_templateApplied)
            {
                if (TabDockVisibility && IsMouseIn(m_dockLeft))
                    return "PART_DockLeft";
                if (IsMouseIn(m_dockSideLeft))
                    return "PART_DockSideLeft";
                if (IsMouseIn(m_dockSideTop))
                    return "PART_DockSideTop";
                if (IsMouseIn(m_dockSideRight))
                    return "PART_DockSideRight";
                if (IsMouseIn(m_dockSideBottom))
                    return "PART_DockSideBottom";

                if (TabDockVisibility)
                {
                    if (IsMouseIn(m_dockTop))
                        return "PART_DockTop";
                    if (IsMouseIn(m_dockRight))
                        return "PART_DockRight";
                    if (IsMouseIn(m_dockBottom))
                        return "PART_DockBottom";
                    if (IsMouseIn(m_dockCenter))
                        return "PART_DockCenter";
                }
            }

            return "";
        }

        private bool IsMouseIn(FrameworkElement dockSide)
        {
            Point p = Mouse.GetPosition(dockSide);
            if ((p.X >= 0 && p.X <= dockSide.Width) && (p.Y >= 0 && p.Y <= dockSide.Height) &&
                (dockSide.Visibility == System.Windows.Visibility.Visible))
            {
                return true;
            }

            return false;
        }

        public bool TabDockVisibility
        {
            set { SetValue(TabDockVisibilityProperty, value); }
            get { return (bool)GetValue(TabDockVisibilityProperty); }
        }

        public Visibility HorizontalTabVisibility
        {
            set { SetValue(HorizontalTabVisibilityProperty, value); }
            get { return (Visibility)GetValue(HorizontalTabVisibilityProperty); }
        }

        public Visibility VerticalTabVisibility
        {
            set { SetValue(VerticalTabVisibilityProperty, value); }
            get { return (Visibility)GetValue(VerticalTabVisibilityProperty); }
        }

        internal DockControl DockControl
        {
            get { return m_dockControl; }
            set { m_dockControl = value; }
        }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class DockingHandlersResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal DockingHandlersResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("IxvoTran.UI.Wpf.DockingHandlers", typeof(DockingHandlersResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
