/*
 * Wraps a core IxvoTran.Charting.AxesChart, held in axesChart, as a WinForms control. Nearly every
 * property reads from and writes to that core object, and a setter follows a change with ResetPlot
 * and Invalidate so the plot is rebuilt and a repaint is queued. Private ShouldSerialize and Reset
 * pairs, which the designer finds by name, decide what goes into designer code and what the Reset
 * command restores; in design mode, collection getters return new collection objects instead of
 * the core lists. GetData and the *Fields setters fill the Y2 series and the X, Y and Y2 label
 * lists from DataSource by field name. Behavior chooses a mouse handler, and Zoom, ZoomOut and
 * ResetZoom change the core zoom and then raise ZoomChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// A base class for all two-axes charts.
	/// </summary>
	public abstract class AxesChart : Chart
	{
		/// <summary>
		/// Core chart that holds the settings, data lists and zoom state behind this control.
		/// Almost every public member reads or writes it. It is not assigned anywhere in this
		/// class, so it must be non-null before any property, GetData, Zoom or ResetThemeProperties
		/// is used; otherwise those members throw NullReferenceException.
		/// </summary>
		internal IxvoTran.Charting.AxesChart axesChart;

		/// <summary>
		/// Last value passed to SetBehavior. It matches the mouse handler SetBehavior created, and
		/// holds the enum type's default until SetBehavior runs.
		/// </summary>
		private Behavior behavior;
		/// <summary>
		/// Minimum drag length in display pixels that Zoom needs before it zooms, compared with a
		/// strict greater-than. For example, a drag whose X goes from 100 to 103 measures 3, which
		/// is not greater than 3, so nothing zooms; a drag from 100 to 104 zooms.
		/// </summary>
		private double zoomThreshold = 3;
		/// <summary>
		/// Fallback shadow brush, black with alpha 100 of 255. The AxisShadowBrush setter installs
		/// it only when both the core brush and the assigned value are null.
		/// </summary>
		private IxvoTran.Drawing.Brush axisShadowBrush =
            new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));
        /// <summary>
        /// Fallback black pen. The AxisPen setter installs it whenever the core chart currently has
        /// no axis pen.
        /// </summary>
        private IxvoTran.Drawing.Pen axisPen = new IxvoTran.Drawing.Pen(Color.Black);
        private IxvoTran.Drawing.Pen plotAreaOutlinePen = new IxvoTran.Drawing.Pen(Color.Black);
        /// <summary>
        /// Field names for the X labels, read by GetData and by the XLabelsFields setter. The
        /// constructor and the setter keep this string non-null, and an empty string means the list
        /// is not bound.
        /// </summary>
        private string xLabelsFields;
        private string yLabelsFields;
        private string y2LabelsFields;
        /// <summary>
        /// Field names for the Y2 series rather than for labels. The Y2DataFields setter and
        /// GetData turn it into Y2Data through GetSeries.
        /// </summary>
        private string y2DataFields;
        /// <summary>
        /// Backing delegate for the ZoomChanged event's explicit add and remove accessors.
        /// OnZoomChanged invokes it.
        /// </summary>
        private EventHandler ZoomEvent;
        private Font summaryFont = new Font("Arial", 10);

        /// <summary>
        /// Constructs a new instance of the AxesChart class.
        /// </summary>
        public AxesChart() : base()
        {
            // These empty strings match the DefaultValue("") attributes on the four *Fields
            // properties, so the designer does not write them for a fresh control. GetData also
            // skips each list until its name is set.
            y2DataFields = "";
            xLabelsFields = "";
            yLabelsFields = "";
            y2LabelsFields = "";
        }

        internal override void GetData()
        {
            // With no DataSource, nothing is read, not even by the base class. Y2Data and the
            // label lists keep whatever they held before.
            if (DataSource == null) return;

            // The base class does its share of loading first. This override then adds the Y2
            // series and the three label lists on top of it.
            base.GetData();

            // Each list is refreshed only when its field string is non-empty, so an unbound list
            // keeps values set by code or in the designer. This call passes no DataFormat
            // argument, whereas the Y2DataFields setter passes DataFormat.Raw when Y2AxisSettings
            // asks for it.
            if (y2DataFields != null && y2DataFields != "")
                Y2Data = GetSeries(y2DataFields);
            
            // The result is assigned through the XLabels property and not the core field. A
            // changed list therefore also runs ResetPlot and Invalidate.
            if (xLabelsFields != null && xLabelsFields != "")
                XLabels = GetLabels(xLabelsFields);

            if (yLabelsFields != null && yLabelsFields != "")
                YLabels = GetLabels(yLabelsFields);

            if (y2LabelsFields != null && y2LabelsFields != "")
                Y2Labels = GetLabels(y2LabelsFields);
        }

        /// <summary>
        /// Reset theme-bound properties to their default values.
        /// </summary>
        public override void ResetThemeProperties()
        {
            // The base class resets its theme-bound values first, then the core chart resets its
            // own.
            base.ResetThemeProperties();
            axesChart.ResetThemeProperties();
        }

        /// <summary>
        /// Gets or sets the orientation of the chart.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the orientation of the chart.")]
        [DefaultValue(false)]
        public bool Horizontal
        {
            // Besides the layout, this value decides which drag direction Zoom measures: the Y
            // distance when true, the X distance when false.
            get { return axesChart.Horizontal; }
            set
            {
                // An equal value returns without touching the core chart, so assigning the current
                // orientation causes no re-layout or repaint. Most setters in this class use the
                // same sequence of compare, assign, ResetPlot and Invalidate.
                if (axesChart.Horizontal != value)
                {
                    axesChart.Horizontal = value;
                    // ResetPlot finishes before the repaint that Invalidate requests, because
                    // Invalidate only marks the control for a later paint.
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the space between the series graphics and the axis
        /// against which they are plotted.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the space between the series graphics" +
        " and the axis against which they are plotted.")]
        [DefaultValue(0.0f)]
        public float Offset
        {
            get { return axesChart.Offset; }
            set
            {
                // Floats are compared exactly here. Any different value, however small, triggers a
                // reset and a repaint, while assigning the identical value does nothing.
                if (axesChart.Offset != value)
                {
                    axesChart.Offset = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the space at the axis before the first series
        /// in 3D charts.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the space at the axis " +
        "before the first series in 3D charts.")]
        [DefaultValue(2.0f)]
        public float Offset3D
        {
            // The designer omits Offset3D when it equals the DefaultValue of 2.0f. If the core
            // chart starts from a different value, the designer writes it out even for an
            // untouched control.
            get { return axesChart.Offset3D; }
            set
            {
                if (axesChart.Offset3D != value)
                {
                    axesChart.Offset3D = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether colors are sorted when sorting
        /// is applied on series or data.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets whether colors are sorted when sorting" +
        " is applied on series or data.")]
        [DefaultValue(true)]
        public bool SortColor
        {
            get { return axesChart.SortColor; }
            set
            {
                // Only an actual change of the flag reaches the core chart and rebuilds the plot.
                if (axesChart.SortColor != value)
                {
                    axesChart.SortColor = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the brushes used for the painting of summary
        /// chart parts.
        /// </summary>
        [Category("Graphics")]
        [Description("Gets or sets the brushes used for the " +
        "painting of summary chart parts.")]
        public IxvoTran.Drawing.BrushCollection SummaryBrushes
        {
            get { return axesChart.SummaryBrushes; }
            set
            {
                // Assigning a collection replaces the core one. Adding to or removing from the
                // collection returned by the getter changes the core list directly, bypasses this
                // setter, and so runs no ResetPlot or Invalidate.
                if (axesChart.SummaryBrushes != value)
                {
                    axesChart.SummaryBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The designer finds this private ShouldSerialize and Reset pair by name through
        /// reflection. Both defer to the core chart, which decides whether SummaryBrushes differs
        /// from its default and how to restore it.
        /// </summary>
        private bool ShouldSerializeSummaryBrushes()
        {
            return axesChart.ShouldSerializeSummaryBrushes();
        }

        private void ResetSummaryBrushes()
        {
            // The reset goes straight to the core chart, so this control issues no ResetPlot or
            // Invalidate for it.
            axesChart.ResetSummaryBrushes();
        }

        /// <summary>
        /// Gets or sets the pens used for the drawing of summary
        /// chart parts.
        /// </summary>
        [Category("Graphics")]
        [Description("Gets or sets the pens used for the " +
        "drawing of summary chart parts.")]
        public IxvoTran.Drawing.PenCollection SummaryPens
        {
            get { return axesChart.SummaryPens; }
            set
            {
                // Same replace-only rule as SummaryBrushes: changes made in place to the returned
                // PenCollection do not pass through here.
                if (axesChart.SummaryPens != value)
                {
                    axesChart.SummaryPens = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeSummaryPens()
        {
            return axesChart.ShouldSerializeSummaryPens();
        }

        /// <summary>
        /// Deferred to the core chart, like the other pairs that call axesChart.Reset*, with no
        /// repaint requested here.
        /// </summary>
        private void ResetSummaryPens()
        {
            axesChart.ResetSummaryPens();
        }

        /// <summary>
        /// Gets or sets the summary values.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public IList SummaryValues
        {
            // Browsable(false) and Hidden keep this property out of the property grid and out of
            // designer-generated code, so it is set from code at run time.
            get { return axesChart.SummaryValues; }
            set
            {
                // There is no change check here. Reassigning the same list still resets and
                // repaints, which is how a list edited in place gets redrawn.
                axesChart.SummaryValues = value;
                ResetPlot();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the settings for the X axis.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Appearance"), DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content)]
        [Description("Gets the settings for the X axis.")]
        public AxisSettings XAxisSettings
        {
            // Read-only. Content visibility makes the designer write the settings object's own
            // properties instead of creating a new instance, and ExpandableObjectConverter lets
            // the property grid expand it.
            get { return axesChart.XAxisSettings; }
        }

        /// <summary>
        /// Gets the settings for the Y axis.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Appearance"), DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content)]
        [Description("Gets the settings for the Y axis.")]
        public AxisSettings YAxisSettings
        {
            get { return axesChart.YAxisSettings; }
        }

        /// <summary>
        /// Gets the settings for the second Y axis.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Appearance"), DesignerSerializationVisibility(
            DesignerSerializationVisibility.Content)]
        [Description("Gets the settings for the second Y axis.")]
        public AxisSettings Y2AxisSettings
        {
            // Besides its axis settings, Y2AxisSettings.DataFormat decides whether the
            // Y2DataFields setter loads the Y2 series in DataFormat.Raw or in GetSeries' default
            // form.
            get { return axesChart.Y2AxisSettings; }
        }

        /// <summary>
        /// Gets or sets the space among graphics for each data series.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the space among graphics for each data series.")]
        [DefaultValue(20.0f)]
        public float DistBtwSeries
        {
            get { return axesChart.DistBtwSeries; }
            set
            {
                // Change-checked like Offset, so reassigning the current spacing does not rebuild
                // the plot.
                if (axesChart.DistBtwSeries != value)
                {
                    axesChart.DistBtwSeries = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the depth of 3D charts.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the depth of 3D charts.")]
        [DefaultValue(20.0f)]
        public float Depth3D
        {
            get { return axesChart.Depth3D; }
            set
            {
                // Exact float comparison again; a new depth value rebuilds the plot before the
                // repaint.
                if (axesChart.Depth3D != value)
                {
                    axesChart.Depth3D = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the pen for outlining the plot area.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the pen for outlining the plot area.")]
        public IxvoTran.Drawing.Pen PlotAreaOutlinePen
        {
            get { return axesChart.PlotAreaOutlinePen; }
            set
            {
                // The pen is replaced as a whole. Changes made to the pen object returned by the
                // getter bypass this setter and request no repaint here.
                if (axesChart.PlotAreaOutlinePen != value)
                {
                    axesChart.PlotAreaOutlinePen = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializePlotAreaOutlinePen()
        {
            // The core chart decides whether the outline pen differs from its default and so
            // should be written by the designer.
            return axesChart.ShouldSerializePlotAreaOutlinePen();
        }

        private void ResetPlotAreaOutlinePen()
        {
            axesChart.ResetPlotAreaOutlinePen();
        }

        /// <summary>
        /// Gets or sets the length of the pointer to custom grid labels.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the length of the pointer to custom grid labels.")]
        [DefaultValue(5.0f)]
        public float GridLabelPointer
        {
            get { return axesChart.GridLabelPointer; }
            set
            {
                // A change to the pointer length rebuilds the plot, the same as the other grid
                // settings.
                if (axesChart.GridLabelPointer != value)
                {
                    axesChart.GridLabelPointer = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the brushes used for filling horizontal stripes in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the brushes used for filling horizontal stripes in custom grids.")]
        public IxvoTran.Drawing.BrushCollection HorGridBrushes
        {
            get { return axesChart.HorGridBrushes; }
            set
            {
                // The horizontal stripe brushes are forwarded whole; editing the returned
                // collection in place does not trigger a repaint.
                if (axesChart.HorGridBrushes != value)
                {
                    axesChart.HorGridBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeHorGridBrushes()
        {
            return axesChart.ShouldSerializeHorGridBrushes();
        }

        private void ResetHorGridBrushes()
        {
            axesChart.ResetHorGridBrushes();
        }

        /// <summary>
        /// Gets or sets the brushes used for filling vertical stripes in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the brushes used for filling vertical stripes in custom grids.")]
        public IxvoTran.Drawing.BrushCollection VertGridBrushes
        {
            get { return axesChart.VertGridBrushes; }
            set
            {
                // Counterpart of HorGridBrushes for vertical stripes, with the same replace-only
                // behavior.
                if (axesChart.VertGridBrushes != value)
                {
                    axesChart.VertGridBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeVertGridBrushes()
        {
            return axesChart.ShouldSerializeVertGridBrushes();
        }

        private void ResetVertGridBrushes()
        {
            axesChart.ResetVertGridBrushes();
        }

        /// <summary>
        /// Gets or sets a value that indicates if custom grid labels
        /// are drawn at grid lines or in the middle between each two adjacent
        /// grid lines.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets a value that indicates if custom grid labels" +
        " are drawn at grid lines or in the middle between each two adjacent" +
        " grid lines.")]
        [DefaultValue(false)]
        public bool GridLabelsAtLines
        {
            get { return axesChart.GridLabelsAtLines; }
            set
            {
                // Switching between placing labels on lines and between lines rebuilds the plot
                // only when the flag actually changes.
                if (axesChart.GridLabelsAtLines != value)
                {
                    axesChart.GridLabelsAtLines = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the brushes for drawing custom grid labels at the X-axis.
        /// </summary>
        [Category("Grid"), Description("Gets or sets the brushes for drawing custom" +
        " grid labels at the X-axis.")]
        public IxvoTran.Drawing.BrushCollection XGridLabelBrushes
        {
            get { return axesChart.XGridLabelBrushes; }
            set
            {
                // Replacing the X grid label brushes rebuilds the plot; editing the existing
                // collection does not.
                if (axesChart.XGridLabelBrushes != value)
                {
                    axesChart.XGridLabelBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Unlike the pairs that defer to the core chart, this one is implemented here. Reset
        /// installs an empty collection, and the ShouldSerialize below writes the brushes only when
        /// there is at least one. Because the core property is set directly, no ResetPlot or
        /// Invalidate runs.
        /// </summary>
        private void ResetXGridLabelBrushes()
        {
            axesChart.XGridLabelBrushes = new IxvoTran.Drawing.BrushCollection();
        }

        private bool ShouldSerializeXGridLabelBrushes()
        {
            // Count is read without a null check, so this throws if the core collection is null.
            // The Reset above always leaves a non-null collection.
            return axesChart.XGridLabelBrushes.Count > 0;
        }

        /// <summary>
        /// Gets or sets the brushes for drawing custom grid labels at the Y2-axis.
        /// </summary>
        [Category("Grid"), Description("Gets or sets the brushes for drawing custom" +
        " grid labels at the Y2-axis.")]
        public IxvoTran.Drawing.BrushCollection Y2GridLabelBrushes
        {
            get { return axesChart.Y2GridLabelBrushes; }
            set
            {
                if (axesChart.Y2GridLabelBrushes != value)
                {
                    axesChart.Y2GridLabelBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetY2GridLabelBrushes()
        {
            // Same local reset as the X brushes: an empty collection is set on the core chart
            // directly, without a repaint.
            axesChart.Y2GridLabelBrushes = new IxvoTran.Drawing.BrushCollection();
        }

        private bool ShouldSerializeY2GridLabelBrushes()
        {
            // Brushes for the Y2 grid labels are serialized only when the collection holds at
            // least one entry.
            return axesChart.Y2GridLabelBrushes.Count > 0;
        }

        /// <summary>
        /// Gets or sets the brushes for drawing custom grid labels at the Y-axis.
        /// </summary>
        [Category("Grid"), Description("Gets or sets the brushes for drawing custom" +
        " grid labels at the Y-axis.")]
        public IxvoTran.Drawing.BrushCollection YGridLabelBrushes
        {
            get { return axesChart.YGridLabelBrushes; }
            set
            {
                if (axesChart.YGridLabelBrushes != value)
                {
                    axesChart.YGridLabelBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetYGridLabelBrushes()
        {
            // The Y grid label brushes reset to an empty collection, matching the X and Y2
            // versions.
            axesChart.YGridLabelBrushes = new IxvoTran.Drawing.BrushCollection();
        }

        private bool ShouldSerializeYGridLabelBrushes()
        {
            // An empty brush collection counts as the default and is not written by the designer.
            return axesChart.YGridLabelBrushes.Count > 0;
        }

        /// <summary>
        /// Gets or sets the pens for drwaing vertical lines in custom grids.
        /// </summary>
        [Category("Grid"), Description("Gets or sets the pens for drwaing " +
        "vertical lines in custom grids.")]
        public IxvoTran.Drawing.PenCollection VertGridPens
        {
            get { return axesChart.VertGridPens; }
            set
            {
                // The vertical grid pens are forwarded whole, with a change check before the plot
                // is rebuilt.
                if (axesChart.VertGridPens != value)
                {
                    axesChart.VertGridPens = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeVertGridPens()
        {
            // Whether the vertical pens are written to designer code is left to the core chart.
            return axesChart.ShouldSerializeVertGridPens();
        }

        private void ResetVertGridPens()
        {
            axesChart.ResetVertGridPens();
        }

        /// <summary>
        /// Gets or sets the pens used for drawing horizontal stripes in custom grids.
        /// </summary>
        [Category("Grid"), Description("Gets or sets the pens used " +
        "for drawing horizontal stripes in custom grids.")]
        public IxvoTran.Drawing.PenCollection HorGridPens
        {
            get { return axesChart.HorGridPens; }
            set
            {
                // The horizontal grid pens follow the same pattern as VertGridPens.
                if (axesChart.HorGridPens != value)
                {
                    axesChart.HorGridPens = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeHorGridPens()
        {
            return axesChart.ShouldSerializeHorGridPens();
        }

        private void ResetHorGridPens()
        {
            axesChart.ResetHorGridPens();
        }

        /// <summary>
        /// Gets or sets the labels drawn at the X - axis in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the labels drawn at the X - axis in custom grids.")]
        [TypeConverter(typeof(Charting.Design.StringCollectionConverter))]
        [Editor(typeof(Charting.Design.NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList XGridLabels
        {
            get
            {
                // In design mode the getter returns a new StringCollection built from the core
                // list, so the property grid works on a different object from the one the chart
                // holds. Outside design mode the live core list is returned, and edits to it
                // change the chart's labels without ResetPlot or Invalidate.
                if (this.DesignMode)
                    return new StringCollection(axesChart.XGridLabels);
                else
                    return axesChart.XGridLabels;
            }
            set
            {
                // Only the null-over-null case is turned into an empty StringCollection. A null
                // assigned over an existing list takes the else branch and is stored as null, and
                // a different list replaces the core one.
                if (axesChart.XGridLabels == null && value == null)
                    axesChart.XGridLabels = new StringCollection();
                else
                    if (axesChart.XGridLabels != value)
                        axesChart.XGridLabels = value;
                // These two calls run on every assignment, including one that passes back the list
                // already held, unlike the change-checked setters.
                ResetPlot();
                Invalidate();
            }
        }

        private void ResetXGridLabels()
        {
            // Sets the core list directly to an empty StringCollection, so no ResetPlot or
            // Invalidate follows.
            axesChart.XGridLabels = new StringCollection();
        }

        private bool ShouldSerializeXGridLabels()
        {
            // Only a non-empty label list is written by the designer. A null core list makes this
            // throw.
            return axesChart.XGridLabels.Count > 0;
        }

        /// <summary>
        /// Gets or sets the labels drawn at the Y2 - axis in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the labels drawn at the Y2 - axis in custom grids.")]
        [TypeConverter(typeof(Charting.Design.StringCollectionConverter))]
        [Editor(typeof(Charting.Design.NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList Y2GridLabels
        {
            get
            {
                // Same design-mode copy as XGridLabels, built from the Y2 grid label list.
                if (this.DesignMode)
                    return new StringCollection(axesChart.Y2GridLabels);
                else
                    return axesChart.Y2GridLabels;
            }
            set
            {
                // Same null handling as XGridLabels: null over null becomes an empty list, and any
                // other difference replaces the core list.
                if (axesChart.Y2GridLabels == null && value == null)
                    axesChart.Y2GridLabels = new StringCollection();
                else
                    if (axesChart.Y2GridLabels != value)
                        axesChart.Y2GridLabels = value;
                // As with XGridLabels, a reset and a repaint follow every assignment.
                ResetPlot();
                Invalidate();
            }
        }

        private void ResetY2GridLabels()
        {
            // Resets to an empty StringCollection on the core chart without requesting a repaint.
            axesChart.Y2GridLabels = new StringCollection();
        }

        private bool ShouldSerializeY2GridLabels()
        {
            // The Y2 grid labels are serialized when at least one label is present.
            return axesChart.Y2GridLabels.Count > 0;
        }

        /// <summary>
        /// Gets or sets the labels drawn at the Y - axis in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the labels drawn at the Y - axis in custom grids.")]
        [TypeConverter(typeof(Charting.Design.StringCollectionConverter))]
        [Editor(typeof(Charting.Design.NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList YGridLabels
        {
            get
            {
                // The Y grid labels use the same design-mode copy as the other two label lists.
                if (this.DesignMode)
                    return new StringCollection(axesChart.YGridLabels);
                else
                    return axesChart.YGridLabels;
            }
            set
            {
                // Null over null is normalized to an empty StringCollection, so the Count check in
                // ShouldSerializeYGridLabels has an object to read.
                if (axesChart.YGridLabels == null && value == null)
                    axesChart.YGridLabels = new StringCollection();
                else
                    if (axesChart.YGridLabels != value)
                        axesChart.YGridLabels = value;
                ResetPlot();
                Invalidate();
            }
        }

        private void ResetYGridLabels()
        {
            // Resets the Y grid labels directly on the core chart, with no repaint.
            axesChart.YGridLabels = new StringCollection();
        }

        private bool ShouldSerializeYGridLabels()
        {
            // Written to designer code only when it is non-empty.
            return axesChart.YGridLabels.Count > 0;
        }

        /// <summary>
        /// Gets or sets the position of horizontal lines in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the position of horizontal lines in custom grids.")]
        [TypeConverter(typeof(Charting.Design.DoubleCollectionConverter))]
        [Editor(typeof(Charting.Design.NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList HorGridPoints
        {
            get
            {
                // The horizontal line positions are doubles. In design mode the property grid gets
                // a new DoubleCollection built from the core list rather than the core list
                // itself.
                if (this.DesignMode)
                    return new DoubleCollection(axesChart.HorGridPoints);
                else
                    return axesChart.HorGridPoints;
            }
            set
            {
                // Null over null becomes an empty DoubleCollection; otherwise a different list,
                // null included, replaces the core one.
                if (axesChart.HorGridPoints == null && value == null)
                    axesChart.HorGridPoints = new DoubleCollection();
                else
                    if (axesChart.HorGridPoints != value)
                        axesChart.HorGridPoints = value;
                // The plot is rebuilt even if the same list is assigned again, which refreshes
                // positions edited in place.
                ResetPlot();
                Invalidate();
            }
        }

        private void ResetHorGridPoints()
        {
            // Resets the line positions to an empty DoubleCollection directly on the core chart.
            axesChart.HorGridPoints = new DoubleCollection();
        }

        private bool ShouldSerializeHorGridPoints()
        {
            // Positions are serialized only when at least one exists.
            return axesChart.HorGridPoints.Count > 0;
        }

        /// <summary>
        /// Gets or sets the position of vertical lines in custom grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the position of vertical lines in custom grids.")]
        [TypeConverter(typeof(Charting.Design.DoubleCollectionConverter))]
        [Editor(typeof(Charting.Design.NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public IList VertGridPoints
        {
            get
            {
                // The vertical line positions mirror HorGridPoints, including the design-mode
                // copy.
                if (this.DesignMode)
                    return new DoubleCollection(axesChart.VertGridPoints);
                else
                    return axesChart.VertGridPoints;
            }
            set
            {
                // Same null normalization as HorGridPoints, using a DoubleCollection.
                if (axesChart.VertGridPoints == null && value == null)
                    axesChart.VertGridPoints = new DoubleCollection();
                else
                    if (axesChart.VertGridPoints != value)
                        axesChart.VertGridPoints = value;
                ResetPlot();
                Invalidate();
            }
        }

        private void ResetVertGridPoints()
        {
            // An empty DoubleCollection is the reset state for the vertical line positions.
            axesChart.VertGridPoints = new DoubleCollection();
        }

        private bool ShouldSerializeVertGridPoints()
        {
            // An empty position list is treated as the default and left out of designer code.
            return axesChart.VertGridPoints.Count > 0;
        }

        /// <summary>
        /// Gets or sets the orientation of grid labels at the X - axis.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the orientation of grid labels at the X - axis.")]
        [DefaultValue(LabelOrientation.InRow)]
        public LabelOrientation XGridLabelsOrientation
        {
            get { return axesChart.XGridLabelsOrientation; }
            set
            {
                // The enum value is compared directly; the designer omits it when it equals
                // LabelOrientation.InRow.
                if (axesChart.XGridLabelsOrientation != value)
                {
                    axesChart.XGridLabelsOrientation = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the orientation of grid labels at the Y - axis.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the orientation of grid labels at the Y - axis.")]
        [DefaultValue(LabelOrientation.InRow)]
        public LabelOrientation YGridLabelsOrientation
        {
            get { return axesChart.YGridLabelsOrientation; }
            set
            {
                // Change-checked like the X orientation, with the same InRow default.
                if (axesChart.YGridLabelsOrientation != value)
                {
                    axesChart.YGridLabelsOrientation = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the orientation of grid labels at the Y2 - axis.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the orientation of grid labels at the Y2 - axis.")]
        [DefaultValue(LabelOrientation.InRow)]
        public LabelOrientation Y2GridLabelsOrientation
        {
            get { return axesChart.Y2GridLabelsOrientation; }
            set
            {
                // The Y2 orientation has the same default and the same change check.
                if (axesChart.Y2GridLabelsOrientation != value)
                {
                    axesChart.Y2GridLabelsOrientation = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the brushes used for filling Y2-bound chart graphics.
        /// </summary>
        [Category("Graphics")]
        [Description("Gets or sets the brushes used for " +
        "filling Y2-bound chart graphics.")]
        public IxvoTran.Drawing.BrushCollection Y2ChartBrushes
        {
            get { return axesChart.Y2ChartBrushes; }
            set
            {
                // Only Y2-bound graphics use these brushes. Replacing the collection rebuilds the
                // plot, but editing it in place does not.
                if (axesChart.Y2ChartBrushes != value)
                {
                    axesChart.Y2ChartBrushes = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeY2ChartBrushes()
        {
            // The core chart decides whether the Y2 brushes are written to designer code.
            return axesChart.ShouldSerializeY2ChartBrushes();
        }

        private void ResetY2ChartBrushes()
        {
            axesChart.ResetY2ChartBrushes();
        }

        /// <summary>
        /// Gets or sets the brush for filling even grid stripes.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the brush for filling even grid stripes.")]
        public IxvoTran.Drawing.Brush GridBrush
        {
            get { return axesChart.GridBrush; }
            set
            {
                // GridBrush and AltGridBrush are separate values. Changing one leaves the other
                // untouched, and each change rebuilds the plot.
                if (axesChart.GridBrush != value)
                {
                    axesChart.GridBrush = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeGridBrush()
        {
            // Serialization of the even-stripe brush is decided by the core chart.
            return axesChart.ShouldSerializeGridBrush();
        }

        private void ResetGridBrush()
        {
            axesChart.ResetGridBrush();
        }

        /// <summary>
        /// Gets or sets brush for filling odd grid stripes.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets brush for filling odd grid stripes.")]
        public IxvoTran.Drawing.Brush AltGridBrush
        {
            get { return axesChart.AltGridBrush; }
            set
            {
                // The brush for odd stripes follows the same change check as GridBrush.
                if (axesChart.AltGridBrush != value)
                {
                    axesChart.AltGridBrush = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeAltGridBrush()
        {
            return axesChart.ShouldSerializeAltGridBrush();
        }

        private void ResetAltGridBrush()
        {
            axesChart.ResetAltGridBrush();
        }

        /// <summary>
        /// Gets or sets the pen for drawing grid lines.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the pen for drawing grid lines.")]
        public IxvoTran.Drawing.Pen GridPen
        {
            get { return axesChart.GridPen; }
            set
            {
                // The grid line pen is replaced as a whole; changes made to the returned pen
                // object bypass this setter.
                if (axesChart.GridPen != value)
                {
                    axesChart.GridPen = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeGridPen()
        {
            return axesChart.ShouldSerializeGridPen();
        }

        private void ResetGridPen()
        {
            axesChart.ResetGridPen();
        }

        /// <summary>
        /// Gets or sets the type of the grid.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the type of the grid.")]
        [DefaultValue(GridType.None)]
        public GridType GridType
        {
            get { return axesChart.GridType; }
            set
            {
                // Changing the grid type is change-checked; the designer omits GridType.None.
                if (axesChart.GridType != value)
                {
                    axesChart.GridType = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the density of chess grids.
        /// </summary>
        [Category("Grid")]
        [Description("Gets or sets the density of chess grids.")]
        [DefaultValue(0.0f)]
        public float GridWidth
        {
            get { return axesChart.GridWidth; }
            set
            {
                // Density of chess grids, with a designer default of 0.0f; exact float comparison
                // decides whether the plot is rebuilt.
                if (axesChart.GridWidth != value)
                {
                    axesChart.GridWidth = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets / sets the offset of custom grid labels.
        /// </summary>
        [Category("Grid")]
        [Description("Gets / sets the offset of custom grid labels.")]
        [DefaultValue(5.0f)]
        public float GridLabelOffset
        {
            get { return axesChart.GridLabelOffset; }
            set
            {
                // The label offset has a designer default of 5.0f and is rebuilt only when it
                // changes.
                if (axesChart.GridLabelOffset != value)
                {
                    axesChart.GridLabelOffset = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Adds a new custom summary to the chart.
        /// </summary>
        public void AddCustomSummary(int summaryValue, string summaryLabel)
        {
            // Four overloads let int, long, float and double values be passed without a cast. Each
            // forwards the value and label unchanged to the matching core overload, and none of
            // them calls ResetPlot or Invalidate here.
            axesChart.AddCustomSummary(summaryValue, summaryLabel);
        }

        /// <summary>
        /// Adds a new custom summary to the chart.
        /// </summary>
        public void AddCustomSummary(double summaryValue, string summaryLabel)
        {
            // The double overload, forwarded unchanged like the int overload.
            axesChart.AddCustomSummary(summaryValue, summaryLabel);
        }

        /// <summary>
        /// Adds a new custom summary to the chart.
        /// </summary>
        public void AddCustomSummary(float summaryValue, string summaryLabel)
        {
            axesChart.AddCustomSummary(summaryValue, summaryLabel);
        }

        /// <summary>
        /// Adds a new custom summary to the chart.
        /// </summary>
        public void AddCustomSummary(long summaryValue, string summaryLabel)
        {
            axesChart.AddCustomSummary(summaryValue, summaryLabel);
        }

        /// <summary>
        /// Gets or sets the pens for drawing the graphics of Y2-bound series.
        /// </summary>
        [Category("Graphics")]
        [Description("Gets or sets the pens for drawing" +
        " the graphics of Y2-bound series.")]
        public IxvoTran.Drawing.PenCollection Y2ChartPens
        {
            get { return axesChart.Y2ChartPens; }
            set
            {
                // The Y2 series pens are forwarded whole, like Y2ChartBrushes.
                if (axesChart.Y2ChartPens != value)
                {
                    axesChart.Y2ChartPens = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializeY2ChartPens()
        {
            // The core chart decides whether the Y2 pens differ from their default.
            return axesChart.ShouldSerializeY2ChartPens();
        }

        private void ResetY2ChartPens()
        {
            axesChart.ResetY2ChartPens();
        }

        /// <summary>
        /// Gets or sets the brush for filling the 3D shadow
        /// of chart axes.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the brush for filling the 3D " +
        "shadow of chart axes.")]
        public IxvoTran.Drawing.Brush AxisShadowBrush
        {
            get { return axesChart.AxisShadowBrush; }
            set
            {
                // When the core chart has no shadow brush and null is assigned, the default brush
                // kept in this control is installed.
                if (axesChart.AxisShadowBrush == null && value == null)
                    axesChart.AxisShadowBrush = axisShadowBrush;
                else if (axesChart.AxisShadowBrush != value)
                    axesChart.AxisShadowBrush = value;
                
                // Unlike the change-checked setters, the reset and repaint happen on every
                // assignment, including one that leaves the brush unchanged.
                ResetPlot();
                Invalidate();
            }
        }

        private bool ShouldSerializeAxisShadowBrush()
        {
            // Serialization of the shadow brush is decided by the core chart, not by comparison
            // with the local fallback brush.
            return axesChart.ShouldSerializeAxisShadowBrush();
        }

        private void ResetAxisShadowBrush()
        {
            axesChart.ResetAxisShadowBrush();
        }

        /// <summary>
        /// Gets or sets custom labels drawn at the Y axis.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets custom labels drawn at the Y axis.")]
        [TypeConverter(typeof(IxvoTran.Charting.Design.LabelsCollectionConverter))]
        [Editor(typeof(IxvoTran.Charting.Design.LabelsCollectionEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public IList YLabels
        {
            get
            {
                // In design mode the getter returns a new LabelsCollection built from the core Y
                // labels for the LabelsCollectionEditor, rather than the core list; at run time
                // the live core list is returned.
                if (this.DesignMode)
                    return new LabelsCollection(axesChart.YLabels);
                else
                    return axesChart.YLabels;
            }
            set
            {
                // Unlike the grid label lists, this setter is change-checked and does not
                // normalize null, so a null value is stored as is.
                if (axesChart.YLabels != value)
                {
                    axesChart.YLabels = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetYLabels()
        {
            // Resets to an empty LabelsCollection directly on the core chart, without a repaint.
            axesChart.YLabels = new LabelsCollection();
        }

        private bool ShouldSerializeYLabels()
        {
            // IsEmptyList decides whether there is anything to serialize, so the designer writes
            // the labels only when it reports the core list as non-empty.
            return !IsEmptyList(axesChart.YLabels);
        }

        /// <summary>
        /// Gets or sets custom labels drawn at the X axis.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets custom labels drawn at the X axis.")]
        [TypeConverter(typeof(IxvoTran.Charting.Design.LabelsCollectionConverter))]
        [Editor(typeof(IxvoTran.Charting.Design.LabelsCollectionEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public IList XLabels
        {
            get
            {
                // Same design-mode copy for the X labels.
                if (this.DesignMode)
                    return new LabelsCollection(axesChart.XLabels);
                else
                    return axesChart.XLabels;
            }
            set
            {
                // GetData and XLabelsFields assign through here, so a freshly read list also
                // rebuilds the plot.
                if (axesChart.XLabels != value)
                {
                    axesChart.XLabels = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetXLabels()
        {
            // The reset state for the X labels is an empty LabelsCollection.
            axesChart.XLabels = new LabelsCollection();
        }

        private bool ShouldSerializeXLabels()
        {
            // Serialized only when IsEmptyList reports labels present.
            return !IsEmptyList(axesChart.XLabels);
        }

        /// <summary>
        /// Gets or sets custom labels drawn at the Y2 axis.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets custom labels drawn at the Y2 axis.")]
        [TypeConverter(typeof(IxvoTran.Charting.Design.LabelsCollectionConverter))]
        [Editor(typeof(IxvoTran.Charting.Design.LabelsCollectionEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public IList Y2Labels
        {
            get
            {
                // Same design-mode copy for the Y2 labels.
                if (this.DesignMode)
                    return new LabelsCollection(axesChart.Y2Labels);
                else
                    return axesChart.Y2Labels;
            }
            set
            {
                if (axesChart.Y2Labels != value)
                {
                    // A different list, including one read from Y2LabelsFields, replaces the core
                    // Y2 labels and rebuilds the plot.
                    axesChart.Y2Labels = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetY2Labels()
        {
            // Sets an empty LabelsCollection on the core chart directly, with no repaint.
            axesChart.Y2Labels = new LabelsCollection();
        }

        private bool ShouldSerializeY2Labels()
        {
            // Written only when IsEmptyList finds Y2 labels.
            return !IsEmptyList(axesChart.Y2Labels);
        }

        /// <summary>
        /// Gets or sets the names of fields in the data source
        /// used for populating the Y2Labels list.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets the names of fields " +
        "in the data source used for populating the " +
        "Y2Labels list.")]
        [DefaultValue("")]
        [TypeConverter(typeof(Charting.Design.FieldsConverter))]
        public string Y2LabelsFields
        {
            get { return y2LabelsFields; }
            set
            {
                // Null is stored as an empty string, so the field always holds a string that
                // matches the DefaultValue("") attribute.
                y2LabelsFields = value == null ? "" : value;

                // Labels are read immediately only when names are given and ShouldReadData is
                // true; otherwise the names wait for GetData. Setting the names to an empty string
                // does not clear labels already loaded.
                if (y2LabelsFields != null && y2LabelsFields != "" &&
                    ShouldReadData)
                    Y2Labels = GetLabels(y2LabelsFields);
            }
        }

        /// <summary>
        /// Gets or sets the data for the Y2 - axis.
        /// </summary>
        [Category("Data")]
        [Description("Gets or sets the data for the Y2 - axis.")]
        [TypeConverter(typeof(IxvoTran.Charting.Design.SeriesCollectionConverter))]
        [Editor(typeof(IxvoTran.Charting.Design.SeriesCollectionEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public IList Y2Data
        {
            get
            {
                // In design mode the getter returns a new SeriesCollection built from the core Y2
                // data for the SeriesCollectionEditor; at run time the live core list is returned.
                if (this.DesignMode)
                    return new SeriesCollection(axesChart.Y2Data);
                else
                    return axesChart.Y2Data;
            }
            set
            {
                // A different list replaces the core Y2 data and rebuilds the plot, while the same
                // instance is ignored.
                if (axesChart.Y2Data != value)
                {
                    axesChart.Y2Data = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetY2Data()
        {
            // The Y2 data resets to an empty SeriesCollection on the core chart, without ResetPlot
            // or Invalidate.
            axesChart.Y2Data = new SeriesCollection();
        }

        private bool ShouldSerializeY2Data()
        {
            // Y2 data is written to designer code only when IsEmptyList reports it non-empty.
            return !IsEmptyList(axesChart.Y2Data);
        }

        /// <summary>
        /// Gets or sets the fields of the data source
        /// used for populating the XLabels list.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets the fields of the data source" +
        " used for populating the XLabels list.")]
        [DefaultValue("")]
        [TypeConverter(typeof(Charting.Design.FieldsConverter))]
        public string XLabelsFields
        {
            get { return xLabelsFields; }
            set
            {
                // Null becomes an empty string, as in the other *Fields setters.
                xLabelsFields = value == null ? "" : value;

                // Reads the X labels at once when names are present and ShouldReadData allows it;
                // an empty name leaves the current list in place.
                if (xLabelsFields != null && xLabelsFields != "" &&
                    ShouldReadData)
                    XLabels = GetLabels(xLabelsFields);
            }
        }

        /// <summary>
        /// Gets or sets the fields of the data source
        /// used for populating the YLabels list.
        /// </summary>
        [Category("Labels")]
        [Description("Gets or sets the fields of the data source" +
        " used for populating the YLabels list.")]
        [DefaultValue("")]
        [TypeConverter(typeof(Charting.Design.FieldsConverter))]
        public string YLabelsFields
        {
            get { return yLabelsFields; }
            set
            {
                // Same null-to-empty rule as the X label fields.
                yLabelsFields = value == null ? "" : value;

                // With ShouldReadData false the names are only stored, and GetData loads the Y
                // labels later.
                if (yLabelsFields != null && yLabelsFields != "" &&
                    ShouldReadData)
                    YLabels = GetLabels(yLabelsFields);
            }
        }

        /// <summary>
        /// Gets or sets the name of fields in the data source
        /// used for populating the Y2Data list.
        /// </summary>
        [Category("Data")]
        [Description("Gets or sets the name of fields in " +
        "the data source used for populating the Y2Data list.")]
        [DefaultValue("")]
        [TypeConverter(typeof(Charting.Design.FieldsConverter))]
        public string Y2DataFields
        {
            get { return y2DataFields; }
            set
            {
                // Null is normalized to an empty string before the checks below.
                y2DataFields = value == null ? "" : value;

                // An empty name list reads nothing and leaves the existing Y2Data unchanged.
                if (y2DataFields != null && y2DataFields != "")
                {
                    // ShouldReadData gates the read, so setting names while loading is not
                    // possible simply stores them for GetData.
                    if (ShouldReadData)
                    {
                        // The Y2 axis DataFormat decides the call: when it is DataFormat.Raw the
                        // series are read with DataFormat.Raw, and any other format uses GetSeries
                        // without a format argument.
                        if (Y2AxisSettings.DataFormat == DataFormat.Raw)
                            Y2Data = GetSeries(y2DataFields, DataFormat.Raw);
                        else
                            Y2Data = GetSeries(y2DataFields);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the margins of the chart plot area.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the margins of the chart plot area.")]
        public Margins PlotAreaMargins
        {
            get { return axesChart.PlotAreaMargins; }
            set
            {
                // Margins are replaced and the plot rebuilt only when the new value compares
                // unequal to the current one.
                if (axesChart.PlotAreaMargins != value)
                {
                    axesChart.PlotAreaMargins = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private void ResetPlotAreaMargins()
        {
            // Reset builds Margins from -1 and sets it on the core chart directly, so no ResetPlot
            // or Invalidate follows.
            axesChart.PlotAreaMargins = new Margins(-1);
        }

        private bool ShouldSerializePlotAreaMargins()
        {
            // The designer writes the margins whenever the core value's IsEmpty returns false.
            return !axesChart.PlotAreaMargins.IsEmpty();
        }

        /// <summary>
        /// Gets or sets the pen for drawing the chart axes.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the pen for drawing the chart axes.")]
        public IxvoTran.Drawing.Pen AxisPen
        {
            get { return axesChart.AxisPen; }
            set
            {
                // This branch tests only the core pen, not the assigned value. When the core pen
                // is null, the incoming value is ignored and the black fallback axisPen is
                // installed instead; for example, assigning a red pen then yields black, and
                // assigning red again replaces it.
                if (axesChart.AxisPen == null)
                    axesChart.AxisPen = axisPen;
                else if (axesChart.AxisPen != value)
                    axesChart.AxisPen = value;
                
                // A reset and a repaint follow every assignment, whether or not the pen changed.
                ResetPlot();
                Invalidate();
            }
        }

        private bool ShouldSerializeAxisPen()
        {
            // Whether the axis pen is serialized is decided by the core chart.
            return axesChart.ShouldSerializeAxisPen();
        }

        private void ResetAxisPen()
        {
            axesChart.ResetAxisPen();
        }

        /// <summary>
        /// Gets or sets the brush for filling the plot area
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the brush for filling the plot area")]
        public IxvoTran.Drawing.Brush PlotAreaBrush
        {
            get { return axesChart.PlotAreaBrush; }
            set
            {
                // The plot area brush is change-checked like the other single brushes.
                if (axesChart.PlotAreaBrush != value)
                {
                    axesChart.PlotAreaBrush = value;
                    ResetPlot();
                    Invalidate();
                }
            }
        }

        private bool ShouldSerializePlotAreaBrush()
        {
            return axesChart.ShouldSerializePlotAreaBrush();
        }

        private void ResetPlotAreaBrush()
        {
            axesChart.ResetPlotAreaBrush();
        }

        internal override RectangleF CalcChartRect()
        {
            // The core chart computes the chart rectangle from its own settings.
            RectangleF rect = axesChart.CalcChartRect();
            // The core rectangle is passed through PointsToBeziers, and that result is what this
            // override returns.
            return PointsToBeziers(rect);
        }

        /// <summary>
        /// Gets or sets a value indicating how the control responds to user
        /// actions.
        /// </summary>
        [Category("Behavior"),
        Description("Gets or sets a value indicating how the control" +
        " responds to user actions."),
        DefaultValue(Behavior.DoNothing)]
        public Behavior Behavior
        {
            // Returns the value stored by SetBehavior, not a value derived from the current
            // handler.
            get { return behavior; }
            // Every assignment goes through SetBehavior, which replaces the mouse handler.
            set { SetBehavior(value); }
        }

        private void SetBehavior(Behavior value)
        {
            // The current handler is detached only when the new value differs from the stored one.
            if (behavior != value)
            {
                if (mouseHandler != null)
                    mouseHandler.Detach();
            }

            // Behavior is treated as flags and checked by priority: Zoom or ShowCoordinates
            // selects ZoomCoords, otherwise DragPoints selects DragPoints, otherwise there is no
            // handler. For example, Zoom combined with DragPoints yields only ZoomCoords. A new
            // handler object is created on every call, even for an unchanged value.
            if ((value & Behavior.Zoom) > 0 ||
                (value & Behavior.ShowCoordinates) > 0)
                mouseHandler = new Charting.WinForms.Activities.ZoomCoords(this);
            else if ((value & Behavior.DragPoints) > 0)
                mouseHandler = new Charting.WinForms.Activities.DragPoints(this);
            else
                mouseHandler = null;
            
            // The value is stored last, after the handler has been chosen, so the getter reports
            // what was just set.
            behavior = value;
        }

        /// <summary>
        /// Updates the value and position of a chart point.
        /// </summary>
        /// <param name="oldLocation">The old position of the point.</param>
        /// <param name="newLocation">The new position and value of the point.</param>
        /// <param name="prevPoint">The position of the previous point or null.</param>
        /// <param name="nextPoint">The position of the next point or null.</param>
        public virtual void UpdatePoint(
            PointF oldLocation, PointF newLocation,
            PointF? prevPoint, PointF? nextPoint)
        { }

        /// <summary>
        /// Zooms the chart.
        /// </summary>
        /// <param name="start">Start point of the zoom area.</param>
        /// <param name="end">End point of the zoom area.</param>
        public void Zoom(Point start, Point end)
        {
            // Both drag ends are converted from display coordinates into chart coordinates before
            // the core zoom sees them.
            Point pt1 = DisplayToChart(start.X, start.Y);
            Point pt2 = DisplayToChart(end.X, end.Y);

            // CreateGraphics gives a drawing surface for this control, set up for antialiasing and
            // pixel units, which the core chart receives as ChartGraphics for the zoom.
            Graphics g = CreateGraphics();
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.PageUnit = System.Drawing.GraphicsUnit.Pixel;
            // The Graphics is wrapped in GdiGraphics and handed to the core chart before Zoom is
            // called. Both are disposed at the end of this method.
            IxvoTran.Drawing.GdiGraphics gfx = new IxvoTran.Drawing.GdiGraphics(g);
            ((IxvoTran.Charting.Chart)axesChart).ChartGraphics = gfx;

            // In a horizontal chart the vertical drag distance counts, otherwise the horizontal
            // one.
            if (Horizontal)
            {
                // The threshold is tested on the display points start and end, not on the
                // converted chart points.
                if (Math.Abs(start.Y - end.Y) > zoomThreshold)
                {
                    // The two points are ordered so the smaller chart coordinate comes first. For
                    // example, with pt1.X = 200 and pt2.X = 50 the core receives Zoom(pt2, pt1),
                    // so a right-to-left drag zooms the same range as a left-to-right one.
                    if (pt1.Y < pt2.Y)
                        axesChart.Zoom(pt1, pt2);
                    else
                        axesChart.Zoom(pt2, pt1);
                }
            }
            else
            {
                // A vertical chart measures along X; the test and ordering otherwise match the
                // horizontal branch.
                if (Math.Abs(start.X - end.X) > zoomThreshold)
                {
                    if (pt1.X < pt2.X)
                        axesChart.Zoom(pt1, pt2);
                    else
                        axesChart.Zoom(pt2, pt1);
                }
            }
 
            // ZoomChanged is raised even when the drag was too short and nothing zoomed.
            OnZoomChanged(EventArgs.Empty);
            // The Graphics and its wrapper are disposed only after the zoom and the event handlers
            // have run.
            g.Dispose();
            gfx.Dispose();

            // The plot is rebuilt and a repaint queued after every Zoom call, whether or not the
            // range changed.
            ResetPlot();
            Invalidate();
        }

        /// <summary>
        /// Zooms out the chart.
        /// </summary>
        public void ZoomOut()
        {
            // ZoomOut and ResetZoom need no Graphics, unlike Zoom. Both raise ZoomChanged before
            // ResetPlot and Invalidate, so handlers run before the repaint is queued.
            axesChart.ZoomOut();
            OnZoomChanged(EventArgs.Empty);
            ResetPlot();
            Invalidate();
        }

        /// <summary>
        /// Resets the chart zoom.
        /// </summary>
        public void ResetZoom()
        {
            // Returns the core chart to its unzoomed state, then follows the same event, reset and
            // repaint order as ZoomOut.
            axesChart.ResetZoom();
            OnZoomChanged(EventArgs.Empty);
            ResetPlot();
            Invalidate();
        }

        private void OnZoomChanged(EventArgs e)
        {
            // The delegate is copied into a local before the null check, so a handler removed
            // between the check and the call cannot leave a null delegate to invoke.
            EventHandler handler = ZoomEvent;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Occurs when chart is zoomed.
        /// </summary>
        public event EventHandler ZoomChanged
        {
            // Explicit accessors store subscribers in the private ZoomEvent field, which
            // OnZoomChanged reads.
            add { ZoomEvent += value; }
            remove { ZoomEvent -= value; }
        }
	}
}
