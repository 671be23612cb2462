/*
 * LineChart turns X values, Y values and point labels into chart series and picks the renderer
 * that draws them. Data comes either straight from XData, YData and Labels, or from a data source
 * when XDataFields or YDataFields are set. Run handles the data-source case with its own
 * DataBinder when there is no master-detail relation; BindDataSources handles it on the parent's
 * binder when there is one. In both cases ConfigureTracker points the tracker at a fresh list of
 * DataPoint rows and subscribes OnBindComplete. When binding completes, CollectionLoaded splits
 * those rows into parallel lists and calls Lay, which builds the theme if needed and rebuilds
 * Series through NewSeries.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using IxvoTran.Charting;
using IxvoTran.DataBinding;
using System.Drawing;

namespace IxvoTran.Reporting
{
    /// <summary>
    /// Represents a line chart.
    /// </summary>
    [Designer("IxvoTran.Reporting.Design.LineChartDesigner, IxvoTran.Reporting.Design")]
    [ToolboxBitmapAttribute(typeof(LineChart), "LineChart")]
    [ToolboxItem(false)]
    [ToolboxItemFilter("IxvoTran.Reporting.Design", ToolboxItemFilterType.Require)]
    [DescriptionAttribute("Represents a line chart.")]
    public class LineChart : AxesChart, IVirtualPropertyProvider, BindingTarget
    {
        #region Functionality

        /// <summary>
        /// Constructs new LineChart.
        /// </summary>
        public LineChart() { }
        
        /// <summary>
        /// Creates a copy of existing LineChart.
        /// </summary>
        internal LineChart(LineChart src)
            : base(src)
        {
            // Only the appearance flags and field-name strings are copied here; xData, yData,
            // labels and dataPoints stay unset in the new instance.
            this.lineType = src.lineType;
            this.curve = src.curve;
            this.stacked = src.stacked;

            this.xDataFields = src.xDataFields;
            this.yDataFields = src.yDataFields;
            this.labelsFields = src.labelsFields;
        }

        internal override void SaveProperties(XmlElement element, XmlSerializationContext context)
        {
            base.SaveProperties(element, context);

            // Each of the three field-name properties is written only when ShouldSerializeProperty
            // reports that it should be, so properties that are not written are left at their
            // defaults.
            if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(14500)))
                context.WriteString(this.XDataFields, StringTable.zs(14504), element);

            if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(14492)))
                context.WriteString(this.YDataFields, StringTable.zs(14464), element);

            if (Utilities2.ShouldSerializeProperty(this, StringTable.zs(14196)))
                context.WriteString(this.LabelsFields, StringTable.zs(14183), element);
        }

        internal override void LoadProperties(XmlElement element, XmlSerializationContext context)
        {
            base.LoadProperties(element, context);

            // A property is read only when its element exists, so older XML without it keeps the
            // current value instead of receiving an empty string.
            if (Utilities2.SelectSingleElement(element, StringTable.zs(14172)) != null)
                this.XDataFields = context.ReadString(StringTable.zs(14172), element);

            if (Utilities2.SelectSingleElement(element, StringTable.zs(14133)) != null)
                this.YDataFields = context.ReadString(StringTable.zs(14133), element);            

            if (Utilities2.SelectSingleElement(element, StringTable.zs(14137)) != null)
                this.LabelsFields = context.ReadString(StringTable.zs(14137), element);
        }

        internal override void BuildTheme()
        {
            base.BuildTheme();

            // The renderer depends on two settings, curve and lineType. Bubble uses BubbleRenderer
            // in both branches, while Line and Scatter share one renderer type within each branch.
            Charting.Renderer2D renderer = null;

            if (this.curve)
            {
                switch (this.lineType)
                {
                    case LineType.Line:
                    case LineType.Scatter:
                        // With Curve on, Scatter is drawn as a curve; the extra scatter markers
                        // are added further down.
                        renderer = new IxvoTran.Charting.CurveRenderer(this.Series);
                        break;
                    case LineType.Area:
                        renderer = new IxvoTran.Charting.CurveAreaRenderer(this.Series);
                        break;
                    case LineType.Bubble:
                        renderer = new IxvoTran.Charting.BubbleRenderer(this.Series);
                        break;
                }
            }
            else
            {
                switch (this.lineType)
                {
                    case LineType.Line:
                        renderer = new IxvoTran.Charting.LineRenderer(this.Series);
                        break;
                    case LineType.Area:
                        renderer = new IxvoTran.Charting.AreaRenderer(this.Series);
                        break;
                    case LineType.Bubble:
                        renderer = new IxvoTran.Charting.BubbleRenderer(this.Series);
                        break;

                    case LineType.Scatter:
                        // Without Curve, Scatter is drawn with straight line segments, and the
                        // markers are added below.
                        renderer = new IxvoTran.Charting.LineRenderer(this.Series);
                        break;
                }
            }

            this.Plot.SeriesRenderers.Add((SeriesRenderer)renderer);

            // Only this first renderer is added to the legend, so the scatter markers added below
            // never get a legend entry of their own.
            if (this.Legend != null)
                this.Legend.Content.Add((SeriesRenderer)renderer);

            // Scatter is a line renderer plus a ScatterRenderer on the same Series, so the Plot
            // ends up with two renderers for this chart type.
            if (this.lineType == LineType.Scatter)
            {
                IxvoTran.Charting.ScatterRenderer scatterRenderer =
                    new ScatterRenderer(this.Series);
                scatterRenderer.ShapeSize = 2;
                this.Plot.SeriesRenderers.Add(scatterRenderer);
            }
        }

        internal override Chart CloneChart()
        {
            return new LineChart(this);
        }

        internal override ReportItem Run(Report report)
        {
            // base.Run returns the copy that is actually shown; this method fills that copy with
            // data and returns it.
            LineChart lineChart = (LineChart)base.Run(report);

            // If data columns are specified and master detail relation is not used 
            bool onlyOneDBColumn = false;
            // Either field name alone is enough to switch to data-source mode; LabelsFields alone
            // is not.
            if (!string.IsNullOrEmpty(XDataFields) || !string.IsNullOrEmpty(YDataFields))
                onlyOneDBColumn = true;

            // Master-detail charts skip this branch and are bound in BindDataSources. Those
            // charts, and charts without fields or a data source, fall to the else branch and use
            // the static XData, YData and Labels.
            if (string.IsNullOrEmpty(this.MasterDetailRelation) && onlyOneDBColumn && this.DataSource != null)
            {
                DataBinder dataBinder = new DataBinder(false);

                DataSourceTracker tracker = dataBinder.AddDataSource(this.DataSource, this.DataMember);
                if (tracker != null)
                {
                    // ConfigureTracker runs on this instance, so the rows go into this.dataPoints.
                    // The BindComplete handler, however, belongs to lineChart, so Lay runs on the
                    // copy being returned.
                    this.ConfigureTracker(tracker, lineChart);

                    // Loading the data is what raises BindComplete on the tracker; if
                    // AddDataSource returned null, the copy is returned without any series.
                    dataBinder.LoadSourceData(report);
                }
            }
            else
            {
                lineChart.Lay(XData, YData, Labels);
            }

            return lineChart;
        }

        internal override void BindDataSources(
            Report report, DataSourceTracker parent)
        {            
            // If data columns are specified and master detail relation is used 
            bool onlyOneDBColumn = false;
            if (!string.IsNullOrEmpty(XDataFields) || !string.IsNullOrEmpty(YDataFields))
                onlyOneDBColumn = true;

            // This is the mirror of the test in Run: it runs only when a master-detail relation is
            // set, and it binds onto this instance instead of a run copy.
            if (!string.IsNullOrEmpty(this.MasterDetailRelation) && onlyOneDBColumn && this.DataSource != null)
            {
                DataSourceTracker tracker = parent.DataBinder.AddDataSource(
                            this.DataSource, this.DataMember, false);

                ConfigureTracker(tracker, this);
                // This registers the child tracker as a collection property on the parent tracker,
                // keyed by the relation name, so that the parent's binder loads the detail rows.
                parent.AddProperty(this.MasterDetailRelation, StringTable.zs(14335), PropertyType.Collection, tracker);
            }
        }

        internal override void ConfigureTracker(DataSourceTracker dataTracker, AxesChart nativChart)
        {
            base.ConfigureTracker(dataTracker, nativChart);
            
            // A new list is created on every call, replacing earlier rows. The tracker fills this
            // same list, and OnBindComplete later reads it back through TargetItems.
            this.dataPoints = new List<LineChart.DataPoint>();
            dataTracker.SetTargetType(typeof(DataPoint));
            dataTracker.TargetItems = (IList)this.dataPoints;
            if (!string.IsNullOrEmpty(this.XDataFields))
            {
                // Only the first comma-separated name is bound. For example, "Date,Amount" binds
                // "Date". A leading comma, as in ",Amount", gives an empty first name, and no
                // property is mapped.
                string[] dataFields = this.XDataFields.Split(',');
                if (dataFields.Length > 0)
                {
                    string field0 = dataFields[0];
                    if (!string.IsNullOrEmpty(field0))
                    {
                        dataTracker.AddProperty(field0, StringTable.zs(14319));
                    }
                }
            }

            if (!string.IsNullOrEmpty(this.YDataFields))
            {
                string[] dataFields = this.YDataFields.Split(',');
                if (dataFields.Length > 0)
                {
                    string field0 = dataFields[0];
                    if (!string.IsNullOrEmpty(field0))
                    {
                        dataTracker.AddProperty(field0, StringTable.zs(14312));
                    }
                }
            }

            if (!string.IsNullOrEmpty(this.LabelsFields))
            {
                string[] dataFields = this.LabelsFields.Split(',');
                if (dataFields.Length > 0)
                {
                    string field0 = dataFields[0];
                    if (!string.IsNullOrEmpty(field0))
                    {                       
                            dataTracker.AddProperty(field0, StringTable.zs(14289));
                    }
                }                
            }

            // nativChart must be a LineChart, because its OnBindComplete is the handler, and that
            // chart is the one that receives the series.
            dataTracker.BindComplete += (nativChart as LineChart).OnBindComplete;
        }

        object IVirtualPropertyProvider.GetValue(string property)
        {
            // The list is created lazily, and the same list is returned whatever property name is
            // asked for.
            if (this.dataPoints == null)
                this.dataPoints = new List<LineChart.DataPoint>();

            return this.dataPoints;
        }

        void IVirtualPropertyProvider.SetValue(string property, object value)
        {
        }

        /// <summary>
        /// Sets the data for the LineChart.
        /// Data from it will be used for the calculation of the chart values and/or custom point labels,
        /// which affect chart appearance.
        /// </summary>
        void BindingTarget.CollectionLoaded(IList loadedItems)
        {
             // The rows arrive as the DataPoint list that ConfigureTracker created. They are split
             // by index into three parallel lists, so row i supplies x, y and label i of one flat
             // series.
             List<LineChart.DataPoint> points = loadedItems as List<LineChart.DataPoint>;

             var xValues = points.Select(item => item.XValue).ToList();
             var yValues = points.Select(item => item.YValue).ToList();
             var labels = points.Select(item => item.Label).ToList();
             Lay(xValues, yValues, labels);                 
        }

        /// <summary>
        /// DataPoint is one bound row; the tracker writes a column value into each property that
        /// ConfigureTracker mapped. Properties with no mapped column stay null.
        /// </summary>
        internal class DataPoint : AxesChart.AxisLabels
        {
            public DataPoint()
            { }

            public object XValue
            {
                get { return this.xValue; }
                set { this.xValue = value; }
            }
            public object YValue
            {
                get { return this.yValue; }
                set { this.yValue = value; }
            }

            public string Label
            {
                get { return this.label; }
                set { this.label = value; }
            }

            object xValue;
            object yValue;
            string label;
        }

        /// <summary>
        /// Defines the data sets for the LineChart.
        /// </summary>
        void Lay(IList dataX, IList dataY, IList customLabels)
        {
            // Lay may run before the chart has ever been drawn, so the theme is built on demand;
            // without it there is no Plot to check.
            if (this.RootPanel == null)
                this.BuildTheme();

            // Without a renderer there is nothing to draw, and the series are left untouched.
            if (this.Plot == null || this.Plot.SeriesRenderers.Count == 0)
                return;

            // Remove all existing series              
            this.Series.Clear();

            if (dataY == null || dataY.Count == 0)
                return;

            IList<string> labels = Utilities2.ToStringList(LegendLabels);

            // The first Y element decides the form. If it is an IList, every Y element is its own
            // series, and dataX and customLabels, when present, must hold a list at each of the
            // same indexes.
            if (dataY[0] is IList)
            {
                for (int i = 0; i < dataY.Count; i++)
                {
                    this.Series.Add(
                        NewSeries(
                            dataX != null ? (IList)dataX[i] : null,
                            (IList)dataY[i], 
                            (customLabels != null ? (IList)customLabels[i] : customLabels),
                            Chart.GetLabelOrDefault(labels, i)
                        )
                    );
                }
            }
            else
            {
                // A single flat series without X data is plotted by position, which NewSeries
                // can do only when the Y values are numeric.
                if ((dataX == null || dataX.Count == 0) && !Utilities2.CanConvertToDouble(dataY[0]))
                    return;

                // A flat list is one series, titled with the first legend label or its default.
                this.Series.Add(
                    NewSeries(
                        dataX, dataY, customLabels,
                        Chart.GetLabelOrDefault(labels, 0)
                    )
                );
            }
        }

        IxvoTran.Charting.Series NewSeries(IList dataX, IList dataY, IList customLabels,
            string label)
        {
            // This is the positional form: X is missing, empty, text or null. It is used only when
            // the Y values are numeric.
            if (dataX == null || dataX.Count == 0 ||
                dataX[0] is string
                || dataX[0] == null)
            {
                if (Utilities2.CanConvertToDouble(dataY[0]))
                {
                    if (this.lineType == LineType.Bubble)
                    {
                        List<Point3D> points;
                        points = new List<Point3D>();
                        for (int i = 0; i < dataY.Count; i++)
                            points.Add(new IxvoTran.Charting.Point3D(i + 1, Utilities2.ConvertToDouble(dataY[i]), 2.0));
                        return new PointSeries3D(points,
                            Utilities2.ToStringList(customLabels)) { Title = label  };
                    }

                    return new SimpleSeries(Utilities2.ToDoubleList(dataY),
                        Utilities2.ToStringList(customLabels)) { Title = label  };
                }
            }

            // This is the numeric X form. Both first elements must convert; the loops run over
            // dataX.Count, so dataY needs at least as many items.
            if (Utilities2.CanConvertToDouble(dataX[0]) &&
                Utilities2.CanConvertToDouble(dataY[0]))
            {
                if (this.lineType == LineType.Bubble)
                {
                    List<Point3D> points = new List<Point3D>();
                    for (int i = 0; i < dataX.Count; i++)
                        points.Add(new IxvoTran.Charting.Point3D(
                            Utilities2.ConvertToSingle(dataX[i]),
                            Utilities2.ConvertToSingle(dataY[i]), 2.0));

                    return new PointSeries3D(points,
                        Utilities2.ToStringList(customLabels)) { Title = label  };
                }
                else
                {
                    List<PointF> points;
                    points = new List<PointF>();
                    for (int i = 0; i < dataX.Count; i++)
                        points.Add(new PointF(
                            Utilities2.ConvertToSingle(dataX[i]),
                            Utilities2.ConvertToSingle(dataY[i])));

                    return new PointSeries(points,
                        Utilities2.ToStringList(customLabels)) { Title = label };
                }
            }

            // Null is returned when neither the positional form nor the numeric X form applies to
            // the data.
            return null;
        }



        void BindingTarget.CollectionLoaded(IList points, IList customLabels)
        {
        }


        /// <summary>
        /// The sender is the tracker set up in ConfigureTracker, and its TargetItems is the filled
        /// dataPoints list.
        /// </summary>
        void OnBindComplete(object sender, EventArgs e)
        {           
            ((BindingTarget)this).CollectionLoaded((sender as DataSourceTracker).TargetItems);
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets or sets custom labels drawn at chart data points.
        /// </summary>
        [Category("Data"), Description("Gets or sets custom labels drawn at chart data points.")]
        [DefaultValue(null)]
        public IList Labels
        {
            get
            {
                // When no data fields drive the chart, Run passes this list to Lay as the custom
                // labels; in the nested form it must hold one label list per series.
                return this.labels;
            }
            set
            {
                this.labels = value;
                ResetLayout2();
            }
        }        

        /// <summary>
        /// The type of the line chart.
        /// </summary>
        [Category("Appearance"), Description("The type of the line chart."),
        DefaultValue(typeof(LineType), "Line")]
        public LineType LineType
        {
            get
            {
                // BuildTheme reads this value to choose the renderer, and NewSeries reads it to
                // decide whether to build 3D bubble points.
                return this.lineType;
            }
            set
            {
                this.lineType = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// Specifies whether lines are drawn as curves.
        /// </summary>
        [Category("Appearance"), Description("Specifies whether lines are drawn as curves."),
        DefaultValue(false)]
        public bool Curve
        {
            get
            {
                // With Curve on, BuildTheme picks a curve renderer for Line, Area and Scatter.
                return this.curve;
            }
            set
            {
                this.curve = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// Specifies whether multi-series graphics are drawn stacked.
        /// </summary>
        [Category("Appearance"), Description("Specifies whether multi-series graphics are drawn stacked."),
        DefaultValue(false)]
        public bool Stacked
        {
            get
            {
                return this.stacked;
            }
            set
            {
                this.stacked = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// The data for calculating the X-coordinates of line charts.
        /// </summary>
        [Category("Data"), Description("The data for calculating the X-coordinates of line charts."),
        DefaultValue(null)]
        public IList XData
        {
            // This is either a flat list of X values for one series or a list of lists, one per
            // series, matched by index with YData.
            get { return this.xData; }
            set 
            { 
                this.xData = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// The data for calculating the Y-coordinates of charts.
        /// </summary>
        [Category("Data"), Description("The data for calculating the Y-coordinates of charts."),
        DefaultValue(null)]
        public IList YData
        {
            // This is used only when the chart is not fed from XDataFields or YDataFields; if its
            // first element is an IList, each element becomes a separate series.
            get { return this.yData; }
            set 
            { 
                this.yData = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// The database columns, from which data for calculating the X-coordinates of charts is retrieved.
        /// </summary>
        [Category("Data"), Description("The database columns, from which data for calculating the X-coordinates of charts is retrieved."),
        DefaultValue(null)]
        public string XDataFields
        {
            // This is a comma-separated string, but ConfigureTracker binds only the first name.
            // Setting it together with a data source makes Run bind from the data source instead
            // of XData.
            get { return this.xDataFields; }
            set 
            { 
                this.xDataFields = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// The database columns, from which data for calculating the Y-coordinates of charts is retrieved.
        /// </summary>
        [Category("Data"), Description("The database columns, from which data for calculating the Y-coordinates of charts is retrieved."),
        DefaultValue(null)]
        public string YDataFields
        {
            // Setting this, even without XDataFields, is enough to switch Run to data-source mode.
            get { return this.yDataFields; }
            set 
            { 
                this.yDataFields = value;
                ResetLayout2();
            }
        }

        /// <summary>
        /// The database columns, from which custom text for data point labels is retrieved.
        /// </summary>
        [Category("Data"), Description("The database columns, from which custom text for data point labels is retrieved."),
        DefaultValue(null)]
        public string LabelsFields
        {
            // On its own, this does not switch to data-source mode; it is bound only when
            // XDataFields or YDataFields is also set.
            get { return this.labelsFields; }
            set 
            { 
                this.labelsFields = value;
                ResetLayout2();
            }
        }
             

        #endregion

        #region Fields

        /// <summary>
        /// These are the rows filled by the data-source tracker. ConfigureTracker replaces the
        /// list, and IVirtualPropertyProvider.GetValue returns it.
        /// </summary>
        List<LineChart.DataPoint> dataPoints;

        IList labels;
        LineType lineType;
        bool curve;
        bool stacked;

        IList xData, yData;

        string xDataFields, yDataFields, labelsFields;
        
        #endregion
    }
}
