using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The chart: a main panel that its artifacts (date axis, bars, header) draw on, and the time
    /// scale (origin, end, units per second) that the artifacts inherit from it.
    /// </summary>
    public class GanttBase : ContentControl
    {
        private readonly List<IArtifact> _artifacts = new List<IArtifact>();

        public static readonly DependencyProperty UnitsPerSecondProperty = DependencyProperty.RegisterAttached("UnitsPerSecond", typeof(double), typeof(GanttBase), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty TimeScaleOriginProperty = DependencyProperty.RegisterAttached("TimeScaleOrigin", typeof(DateTime), typeof(GanttBase), new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty TimeScaleEndProperty = DependencyProperty.RegisterAttached("TimeScaleEnd", typeof(DateTime), typeof(GanttBase), new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.Inherits));

        public static DateTime GetTimeScaleOrigin(DependencyObject obj)
        {
            return (DateTime)obj.GetValue(TimeScaleOriginProperty);
        }

        public static void SetTimeScaleOrigin(DependencyObject obj, DateTime value)
        {
            obj.SetValue(TimeScaleOriginProperty, value);
        }

        public static DateTime GetTimeScaleEnd(DependencyObject obj)
        {
            return (DateTime)obj.GetValue(TimeScaleEndProperty);
        }

        public static void SetTimeScaleEnd(DependencyObject obj, DateTime value)
        {
            obj.SetValue(TimeScaleEndProperty, value);
        }

        public double UnitsPerSecond
        {
            get { return (double)GetValue(UnitsPerSecondProperty); }
            set { SetValue(UnitsPerSecondProperty, value); }
        }

        public DateTime TimeScaleOrigin
        {
            get { return GetTimeScaleOrigin(this); }
            set { SetTimeScaleOrigin(this, value); }
        }

        public DateTime TimeScaleEnd
        {
            get { return GetTimeScaleEnd(this); }
            set { SetTimeScaleEnd(this, value); }
        }

        /// <summary>
        /// The artifacts in drawing order; they are logical children of the chart, so they inherit
        /// its data context and time scale.
        /// </summary>
        public List<IArtifact> Artifacts
        {
            get { return _artifacts; }
        }

        /// <summary>
        /// The panel the artifacts draw on; it is shown as the chart's content.
        /// </summary>
        public IGanttMainPanel GanttMainPanel
        {
            get { return Content as IGanttMainPanel; }
            set { Content = value; }
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                if (Content != null)
                {
                    children.Add(Content);
                }
                children.AddRange(_artifacts);
                return children.GetEnumerator();
            }
        }

        /// <summary>
        /// Once the chart is built from its XAML, its artifacts become its logical children, so
        /// that their bindings resolve against its data context as the view loads.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            AdoptArtifacts();
        }

        private void AdoptArtifacts()
        {
            foreach (IArtifact artifact in _artifacts)
            {
                var element = artifact as FrameworkElement;
                if (element != null && element.Parent == null)
                {
                    AddLogicalChild(element);
                }
            }
        }

        /// <summary>
        /// Clears the main panel and lets each artifact draw on it again.
        /// </summary>
        public void Refresh()
        {
            IGanttMainPanel panel = GanttMainPanel;
            if (panel == null)
            {
                return;
            }
            panel.ParentGantt = this;
            panel.Refresh();
            AdoptArtifacts();
            foreach (IArtifact artifact in _artifacts)
            {
                artifact.MainPanel = panel;
                artifact.Reset();
                artifact.Refresh();
            }
        }
    }
}
