/*
 * LineSeries is a chart series plotted against two axes. It keeps per-point working lists (label
 * texts, value points, drawn points, a point buffer, label text blocks, scatter markers) and
 * exposes dependency properties for markers, labels, curve drawing and scatter brushes. Both
 * constructors start these lists empty, and ResetSeriesData empties them again, while
 * LoadLabelTexts fills LabelTexts from Labels when no LabelPath is set. Scatter brushes are chosen
 * by index from an effective collection: the local ScatterFills or ScatterStrokes if it has items,
 * otherwise the bound Source collection, cycling by modulo, with a built-in colour as the last
 * fallback. Replacing or editing a bound Source collection calls ProvokeRedraw with the matching
 * property name.
 */
using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Media.Animation;

// to avoid including entire namespace and polluting object model with all those typenames
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using PointCollection = System.Windows.Media.PointCollection;
using Binding = System.Windows.Data.Binding;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Represents series containing sequence of points which are connected with segments.
    /// </summary>
    [ToolboxItem(false)]
    public class LineSeries : AxesSeries
    {
        /// <summary>
        /// Label strings collected per point; LoadLabelTexts appends to this list and
        /// ResetSeriesData clears it.
        /// </summary>
        internal List<string> LabelTexts;
        internal List<Point> ValuePoints;
        /// <summary>
        /// Kept separate from ValuePoints; both lists are emptied together by ResetSeriesData.
        /// </summary>
        internal List<Point> DrawnPoints;
        internal LineType LineStyle;
        /// <summary>
        /// Starts as NoLabels in both constructors and returns to NoLabels on every reset.
        /// </summary>
        internal BubbleState State;
        internal List<TextBlock> LabelBlocks;
        internal List<Scatter> Scatters;
        /// <summary>
        /// Field initialiser, separate from the ScatterType dependency property that ScatterIsEmpty
        /// reads.
        /// </summary>
        internal ScatterType ScatterMarker = ScatterType.None;
        /// <summary>
        /// Created once per instance and reused: ResetSeriesData clears it instead of replacing it.
        /// </summary>
        internal PointCollection PointBuffer;

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the LineSeries class.
        /// </summary>
        public LineSeries(Axis xAxis, Axis yAxis)
            : base(xAxis, yAxis)
        {
            LabelTexts = new List<string>();
            ValuePoints = new List<Point>();
            DrawnPoints = new List<Point>();
            PointBuffer = new PointCollection();
            LabelBlocks = new List<TextBlock>();
            Scatters = new List<Scatter>();
            State = BubbleState.NoLabels;
            // Each instance gets its own list. Otherwise every series would share the single
            // ArrayList object held as the Labels metadata default.
            this.Labels = new System.Collections.ArrayList();
            // The brush collections default to null in their metadata. The Effective properties
            // read Count on them directly, so without these assignments that access would throw.
            this.ScatterFills = new BrushCollection();
            this.ScatterStrokes = new BrushCollection();
        }

        /// <summary>
        /// Initializes a new instance of the LineSeries class.
        /// </summary>
        public LineSeries()
        {
            LabelTexts = new List<string>();
            ValuePoints = new List<Point>();
            DrawnPoints = new List<Point>();
            PointBuffer = new PointCollection();
            LabelBlocks = new List<TextBlock>();
            Scatters = new List<Scatter>();
            State = BubbleState.NoLabels;
            this.Labels = new System.Collections.ArrayList();
            this.ScatterFills = new BrushCollection();
            this.ScatterStrokes = new BrushCollection();
        }

        #endregion

        #region Internals

        /// <summary>
        /// Clears only the per-point working state after the base reset. Labels, LabelPath and the
        /// brush collections are configuration and survive a reset.
        /// </summary>
        internal override void ResetSeriesData()
        {
            base.ResetSeriesData();
            this.LabelTexts.Clear();
            this.ValuePoints.Clear();
            this.DrawnPoints.Clear();
            this.PointBuffer.Clear();
            this.LabelBlocks.Clear();
            this.Scatters.Clear();
            // Back to the same state the constructors set, so a reset series matches a new one.
            this.State = BubbleState.NoLabels;
        }

        /// <summary>
        /// Collects xLabel for each plotted point
        /// </summary>
        internal void LoadLabelTexts()
        {
            // Only the Labels list is used here. When LabelPath is set, nothing is added.
            if (string.IsNullOrEmpty(this.LabelPath))
            {
                if (this.Labels != null)
                {
                    foreach (object value in this.Labels)
                    {
                        // Null entries become empty strings so that each Labels index keeps its
                        // position. For example, Labels {"a", null, 3} gives "a", "", "3".
                        this.LabelTexts.Add(value == null ? string.Empty : value.ToString());
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads the ScatterType dependency property, not the ScatterMarker field, so the two can
        /// differ.
        /// </summary>
        internal bool ScatterIsEmpty
        {
            get
            {
                return this.ScatterType == ScatterType.None;
            }
        }

        #region DPs

        /// <summary>
        /// Gets or sets the type of the scatter of points used for the series.
        /// </summary>
        [Category("Scatter")]
        [Description("The type of the scatter for this series.")]
        public ScatterType ScatterType
        {
            get { return (ScatterType)GetValue(ScatterTypeProperty); }
            set { SetValue(ScatterTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the scatter of points.
        /// </summary>
        [Category("Scatter")]
        [Description("The size of the scatter for this series.")]
        public double ScatterSize
        {
            get { return (double)GetValue(ScatterSizeProperty); }
            set { SetValue(ScatterSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom labels of the series
        /// </summary>
        [Category("Labels")]
        [Description("The labels drawn at data points.")]
        [TypeConverter(typeof(StringArrayConverter))]
        public IList Labels
        {
            get { return (IList)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path to the property of the DataSource that will be used to retrieve custom labels
        /// </summary>
        [Category("Labels")]
        [Description("The path to the property of the DataSource used for retrieving custom labels.")]
        public string LabelPath
        {
            get { return (string)GetValue(LabelPathProperty); }
            set { SetValue(LabelPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness of the scatter strokes in
        /// pixels.
        /// </summary>
        [Category("Appearance")]
        [Description("The thickness of the scatter strokes.")]
        public double ScatterStrokeThickness
        {
            get { return (double)GetValue(ScatterStrokeThicknessProperty); }
            set { SetValue(ScatterStrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the lines between consecutive points
        /// should be straight or drawn as cubic beziers.
        /// </summary>
        public bool Curve
        {
            get { return (bool)GetValue(CurveProperty); }
            set { SetValue(CurveProperty, value); }
        }

        #region Backing Defaults

        /// <summary>
        /// Scatter fills use alpha 150 out of 255 in the fallback brush, so the default fill is
        /// partly transparent.
        /// </summary>
        internal Brush GetScatterFill(int index)
        {
            return GetFillBrush(index, 150);
        }

        internal Brush GetFillBrush(int index, byte alpha)
        {
            // Copies the effective collection to an array on every call so it can be indexed by
            // position.
            Brush[] brushes = EffectiveScatterFills.ToArray();
            // The index wraps around the available brushes. With 3 brushes, index 7 gives 7 % 3 =
            // 1, the second brush. A negative index or an empty collection falls through to a
            // newly created solid brush with the requested alpha.
            if (brushes.Length > 0 && index >= 0)
                return brushes[index % brushes.Length];
            else
                return new SolidColorBrush(Color.FromArgb(alpha,
                    0x87,
                    0xCE,
                    0xFA));
        }

        internal Brush GetScatterStroke(int index)
        {
            // Uses the same wrap-around rule as GetFillBrush. The fallback here is always opaque
            // (alpha 255) and is created anew on each call.
            Brush[] brushes = EffectiveScatterStrokes.ToArray();
            if (brushes.Length > 0 && index >= 0)
                return brushes[index % brushes.Length];
            else
                return new SolidColorBrush(Color.FromArgb(255,
                    50, 50, 50));
        }

        /// <summary>
        /// Returns the local ScatterStrokes when it has items, otherwise the bound source. If the
        /// source is null, it returns the empty local collection, so callers get an empty sequence
        /// instead of null.
        /// </summary>
        internal IEnumerable<Brush> EffectiveScatterStrokes
        {
            get
            {
                if (this.ScatterStrokes.Count > 0)
                    return this.ScatterStrokes;
                // Reached only when ScatterStrokes is empty, which lets data-bound strokes apply
                // without overriding strokes that were set locally.
                return this.ScatterStrokesSource ?? this.ScatterStrokes;
            }
        }

        /// <summary>
        /// Specifies the strokes used for displaying the scatters of this series.
        /// </summary>
        [Category("Appearance")]
        [Description("The strokes for the series.")]
        public BrushCollection ScatterStrokes
        {
            get { return (BrushCollection)GetValue(ScatterStrokesProperty); }
            set { SetValue(ScatterStrokesProperty, value); }
        }

        /// <summary>
        /// Gets or sets data-bound scatter strokes. These are used when
        /// ScatterStrokes is empty.
        /// </summary>
        [Browsable(false)]
        public BrushCollection ScatterStrokesSource
        {
            get { return (BrushCollection)GetValue(ScatterStrokesSourceProperty); }
            set { SetValue(ScatterStrokesSourceProperty, value); }
        }

        /// <summary>
        /// Static dependency-property callback registered only on LineSeries. It forwards the old
        /// and new values, cast to BrushCollection, to the instance overload.
        /// </summary>
        private static void OnScatterStrokesSourceChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as LineSeries).OnScatterStrokesSourceChanged(
                e.OldValue as BrushCollection, e.NewValue as BrushCollection);
        }

        /// <summary>
        /// Moves the collection-change subscription from the old collection to the new one. This
        /// means edits to a collection that was replaced no longer redraw this series, and the new
        /// one is watched for changes.
        /// </summary>
        private void OnScatterStrokesSourceChanged(BrushCollection oldCollection,
            BrushCollection newCollection)
        {
            if (oldCollection != null)
                oldCollection.CollectionChanged -= this.OnScatterStrokesSourceChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += this.OnScatterStrokesSourceChanged;

            // Redraws immediately because the effective strokes may have changed even before the
            // new collection is edited.
            this.ProvokeRedraw("ScatterStrokes");
        }

        /// <summary>
        /// Fires on any add, remove or replace in the bound stroke source. Every change triggers a
        /// redraw under the ScatterStrokes name.
        /// </summary>
        private void OnScatterStrokesSourceChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            this.ProvokeRedraw("ScatterStrokes");
        }

        /// <summary>
        /// Collection-change handler for the local stroke collection. It requests a redraw under
        /// the same ScatterStrokes name as the source handlers.
        /// </summary>
        private void OnScatterStrokesChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            this.ProvokeRedraw("ScatterStrokes");
        }

        /// <summary>
        /// Uses the same precedence as EffectiveScatterStrokes: local ScatterFills if it has items,
        /// then ScatterFillsSource, then the empty local collection.
        /// </summary>
        internal IEnumerable<Brush> EffectiveScatterFills
        {
            get
            {
                if (this.ScatterFills.Count > 0)
                    return this.ScatterFills;
                // The source applies only while ScatterFills is empty. Adding a single local fill
                // hides the whole bound collection.
                return this.ScatterFillsSource ?? this.ScatterFills;
            }
        }

        /// <summary>
        /// Specifies the fills used for displaying the scatters of this series.
        /// </summary>
        [Category("Appearance")]
        [Description("The strokes for the series.")]
        public BrushCollection ScatterFills
        {
            get { return (BrushCollection)GetValue(ScatterFillsProperty); }
            set { SetValue(ScatterFillsProperty, value); }
        }

        /// <summary>
        /// Gets or sets data-bound scatter fills. These are used when
        /// ScatterFills is empty.
        /// </summary>
        [Browsable(false)]
        public BrushCollection ScatterFillsSource
        {
            get { return (BrushCollection)GetValue(ScatterFillsSourceProperty); }
            set { SetValue(ScatterFillsSourceProperty, value); }
        }

        /// <summary>
        /// Static callback for ScatterFillsSourceProperty. It forwards the old and new values to
        /// the instance overload, mirroring the stroke source callback.
        /// </summary>
        private static void OnScatterFillsSourceChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as LineSeries).OnScatterFillsSourceChanged(
                e.OldValue as BrushCollection, e.NewValue as BrushCollection);
        }

        /// <summary>
        /// Detaches from the replaced collection before attaching to the new one, so only the
        /// current source can trigger fill redraws.
        /// </summary>
        private void OnScatterFillsSourceChanged(BrushCollection oldCollection,
            BrushCollection newCollection)
        {
            if (oldCollection != null)
                oldCollection.CollectionChanged -= this.OnScatterFillsSourceChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += this.OnScatterFillsSourceChanged;

            // Requests a redraw as soon as the source is replaced, since the effective fills may
            // differ at once.
            this.ProvokeRedraw("ScatterFills");
        }

        /// <summary>
        /// Fires on every change to the bound fill source and requests a redraw under the
        /// ScatterFills name.
        /// </summary>
        private void OnScatterFillsSourceChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            this.ProvokeRedraw("ScatterFills");
        }

        /// <summary>
        /// Handler for changes to the local fill collection. It uses the same redraw name as the
        /// fill source handlers.
        /// </summary>
        private void OnScatterFillsChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            this.ProvokeRedraw("ScatterFills");
        }

        #endregion

        /// <summary>
        /// Gets or sets the offset of the xLabels
        /// </summary>
        [Category("Appearance")]
        [Description("The offset of the labels displayed for the values in this series.")]
        public double LabelOffset
        {
            get
            {
                // Defaults to 10 through its metadata. Like the other data properties, a change
                // goes through OnDataPropertyChanged.
                return (double)GetValue(LabelOffsetProperty);
            }
            set
            {
                SetValue(LabelOffsetProperty, value);
            }
        }

        /// <summary>Identifies the ScatterType dependency property.</summary>
        public static readonly DependencyProperty ScatterTypeProperty =
            DependencyProperty.Register(
            "ScatterType",
            typeof(ScatterType),
            typeof(LineSeries),
            new PropertyMetadata(ScatterType.None, OnDataPropertyChanged));

        /// <summary>Identifies the ScatterSize dependency property.</summary>
        public static readonly DependencyProperty ScatterSizeProperty =
            DependencyProperty.Register(
           "ScatterSize",
           typeof(double),
           typeof(LineSeries),
           new PropertyMetadata(10d, OnDataPropertyChanged));

        /// <summary>Identifies the LabelsProperty; </summary>
        public static readonly DependencyProperty LabelsProperty =
            DependencyProperty.Register(
            "Labels",
            typeof(System.Collections.IList),
            typeof(LineSeries),
            new PropertyMetadata(new System.Collections.ArrayList(), OnDataPropertyChanged));

        /// <summary>Identifies the LabelPath dependency property.</summary>
        public static readonly DependencyProperty LabelPathProperty =
            DependencyProperty.Register(
            "LabelPath",
            typeof(string),
            typeof(LineSeries),
            new PropertyMetadata(string.Empty, OnDataPropertyChanged));

        /// <summary>
        /// Identifies the ScatterStrokeThicknessProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ScatterStrokeThicknessProperty =
            DependencyProperty.Register(
            "ScatterStrokeThickness",
            typeof(double),
            typeof(LineSeries),
            new PropertyMetadata(1d, OnDataPropertyChanged));

        /// <summary>Identifies the Curve dependency property.</summary>
        public static DependencyProperty CurveProperty =
            DependencyProperty.Register(
            "Curve",
            typeof(bool),
            typeof(LineSeries),
            new PropertyMetadata(false, OnDataPropertyChanged));

        #region Backing Stores

        /// <summary>
        /// Identifies the ScatterStrokesProperty dependency property.
        /// </summary>
        private static readonly DependencyProperty ScatterStrokesProperty =
            DependencyProperty.Register(
            "ScatterStrokes",
            typeof(BrushCollection),
            typeof(LineSeries),
            new PropertyMetadata(null, OnBrushCollectionInvalidated));

        /// <summary>
        /// Identifies the ScatterStrokesSourceProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ScatterStrokesSourceProperty =
            DependencyProperty.Register(
            "ScatterStrokesSource",
            typeof(BrushCollection),
            typeof(LineSeries),
            new PropertyMetadata(null, OnScatterStrokesSourceChanged));

        /// <summary>
        /// Identifies the ScatterFillsProperty dependency property.
        /// </summary>
        private static readonly DependencyProperty ScatterFillsProperty =
            DependencyProperty.Register(
            "ScatterFills",
            typeof(BrushCollection),
            typeof(LineSeries),
            new PropertyMetadata(null, OnBrushCollectionInvalidated));

        /// <summary>
        /// Identifies the ScatterFillsSourceProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ScatterFillsSourceProperty =
            DependencyProperty.Register(
            "ScatterFillsSource",
            typeof(BrushCollection),
            typeof(LineSeries),
            new PropertyMetadata(null, OnScatterFillsSourceChanged));

        #endregion

        /// <summary>Identifies the LabelOffset dependency property.</summary>
        public static readonly DependencyProperty LabelOffsetProperty =
            DependencyProperty.Register(
            "LabelOffset",
            typeof(double),
            typeof(LineSeries),
            new PropertyMetadata(10d, OnDataPropertyChanged));

        #endregion
    }
}
