/*
 * Artifact is a WPF control for the visual elements of a Gantt panel. It reads its time range and
 * scale from values that GanttBase stores on the control, and keeps a list of child elements that
 * subclasses fill in. Subclasses can override Refresh, and Reset empties that list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Data.Interfaces;
using Drarotro.Look.Infrastructure;
using System.Windows.Media;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// Visual elements of a GanttMainArtPanel
    /// </summary>
    public class Artifact : Control, IArtifact
    {

        #region Properties

        /// <summary>
        /// Holds the elements this artifact owns; it is built once and only cleared, never
        /// replaced, so callers of Elements always see the same list.
        /// </summary>
        private IList<UIElement> _elements = new List<UIElement>();

        /// <summary>
        /// Read through a GanttBase helper on this control, so the value comes from wherever
        /// GanttBase keeps it, not from a field here.
        /// </summary>
        public DateTime TimeScaleOrigin
        {
            get
            {
                return GanttBase.GetTimeScaleOrigin(this);
            }
        }

        public DateTime TimeScaleEnd
        {
            get
            {
                return  GanttBase.GetTimeScaleEnd(this);
            }
        }

        /// <summary>
        /// Comes straight from GanttBase.UnitsPerSecondProperty on this control, read with an
        /// unchecked cast to double.
        /// </summary>
        public double UnitsPerSecond
        {
            get
            {
                return (double)GetValue(GanttBase.UnitsPerSecondProperty);
            }
        }

        public IGanttMainPanel MainPanel { get; set; }

        public IList<UIElement> Elements 
        {
            get
            {
                return _elements;
            }
        }

        /// <summary>
        /// AffectsMeasure makes WPF run measure again whenever the template changes.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(ControlTemplate), typeof(Artifact), new FrameworkPropertyMetadata((ControlTemplate)null, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public ControlTemplate ItemTemplate
        {
            get { return (ControlTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing by default; subclasses override it to rebuild their visuals.
        /// </summary>
        public virtual void Refresh()
        {}

        /// <summary>
        /// Clears only the Elements list; it does not touch MainPanel or any visual tree outside
        /// this list.
        /// </summary>
        public virtual void Reset()
        {
            Elements.Clear();
        }

        #endregion
    }

}
