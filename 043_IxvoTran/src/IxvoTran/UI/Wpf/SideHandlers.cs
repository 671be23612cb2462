/*
 * Stretches over its area, takes its style from the given DockControl, and after its template is
 * applied keeps the four side border parts. GetIndicatedHandlerName hit-tests the mouse against
 * these borders in the order left, top, right, bottom and returns the name of the first one hit,
 * or an empty string. ShowHandlers and HideHandlers switch all four borders' visibility together.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace IxvoTran.UI.Wpf
{
    [TemplatePart(Name = "PART_DockSideBottom", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockSideTop", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockSideRight", Type = typeof(Border))]
    [TemplatePart(Name = "PART_DockSideLeft", Type = typeof(Border))]
    internal class SideHandlers : ContentControl
    {
        #region Data

        DockControl m_dockControl;

        private Border m_dockSideLeft;

        private Border m_dockSideTop;

        private Border m_dockSideRight;

        private Border m_dockSideBottom;

        bool m_templateApplied = false;

        #endregion Data

        public SideHandlers(DockControl dockControl, Window floatingWindow)
        {
            DockControl = dockControl;

            VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            // Reads the style through m_dockControl, which the DockControl setter above has just
            // filled, so these two steps must stay in this order; a null dockControl throws here.
            Style = m_dockControl.SideHandlersStyle;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            m_dockSideLeft = this.GetTemplateChild("PART_DockSideLeft") as Border;
            m_dockSideTop = this.GetTemplateChild("PART_DockSideTop") as Border;
            m_dockSideRight = this.GetTemplateChild("PART_DockSideRight") as Border;
            m_dockSideBottom = this.GetTemplateChild("PART_DockSideBottom") as Border;

            // GetIndicatedHandlerName checks this flag, so before the template is applied it
            // returns an empty string.
            m_templateApplied = true;
        }

        /// <summary>
        /// Determines which feedback to display for sideways handlers.
        /// </summary>
        internal string GetIndicatedHandlerName()
        {
            if (m_templateApplied)
            {
                // The first border hit wins, so where borders overlap, a point inside both the
                // left and top borders returns PART_DockSideLeft.
                if (IsMouseIn(m_dockSideLeft))
                    return "PART_DockSideLeft";
                if (IsMouseIn(m_dockSideTop))
                    return "PART_DockSideTop";
                if (IsMouseIn(m_dockSideRight))
                    return "PART_DockSideRight";
                if (IsMouseIn(m_dockSideBottom))
                    return "PART_DockSideBottom";
            }

            return "";
        }

        private bool IsMouseIn(FrameworkElement dockSide)
        {
            // The position is relative to the border's top-left corner, and both edges are
            // inclusive: on a 30 by 30 border, a point at (30, 0) counts as inside. If Width or
            // Height is unset (NaN), the comparisons are false and the border is never hit.
            Point p = Mouse.GetPosition(dockSide);
            if ((p.X >= 0 && p.X <= dockSide.Width) && (p.Y >= 0 && p.Y <= dockSide.Height))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hides feedback for sideways handlers.
        /// </summary>
        internal void HideHandlers()
        {
            // A non-null left border is taken to mean the template has been applied; before that,
            // the call does nothing. Hidden keeps the borders' layout space, unlike Collapsed.
            if (m_dockSideLeft != null)
            {
                m_dockSideLeft.Visibility = Visibility.Hidden;
                m_dockSideTop.Visibility = Visibility.Hidden;
                m_dockSideRight.Visibility = Visibility.Hidden;
                m_dockSideBottom.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows feedback for sideways handlers.
        /// </summary>
        internal void ShowHandlers()
        {
            if (m_dockSideLeft != null)
            {
                m_dockSideLeft.Visibility = Visibility.Visible;
                m_dockSideTop.Visibility = Visibility.Visible;
                m_dockSideRight.Visibility = Visibility.Visible;
                m_dockSideBottom.Visibility = Visibility.Visible;
            }
        }

        internal DockControl DockControl
        {
            get { return m_dockControl; }
            set { m_dockControl = value; }
        }
    }
}
