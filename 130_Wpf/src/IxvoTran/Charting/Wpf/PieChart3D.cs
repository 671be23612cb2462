/*
 * Draws pie and doughnut series as 3D slice meshes in a WPF viewport, one concentric ring per
 * series, and positions 2D text labels over them. BuildGeometry and BuildLabels fill each
 * PieSeries' values and label texts, either from the series itself or from DataSource via property
 * paths. Rebuild then creates or reuses one GeometryModel3D per slice in SelectableMeshes and
 * records a matching PieSlice in slices3D at the same index, so hit tests can map a mesh back to
 * its slice. UpdateDataLabels creates the label controls, and RefreshViewport projects 3D anchor
 * points to 2D to place them. In ChangeValue mode, holding a mouse button on a slice runs a timer
 * that raises or lowers that slice's value until the button is released.
 */
using System.ComponentModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Threading;

namespace IxvoTran.Charting.Wpf;

/// <summary>
/// Represents a pie chart with three-dimensional apperance.
/// </summary>
/// <remarks>
/// If you define the <see cref="DataSource"/> property of the chart where are
/// stored the <see cref="PieSeries"/> objects, the data in the chart will be build based on the
/// source. There are three properties of the <see cref="PieSeries"/> class (namely
/// <see cref="PieSeries.DataPath"/>, <see cref="PieSeries.OuterLabelPath"/> and
/// <see cref="PieSeries.InnerLabelPath"/>), which provide setting the binding to the data fields
/// of the elements in each collection.
/// </remarks>
public class PieChart3D : Chart3D
{
    /// <summary>
    /// Identifies the <see cref="PieChart3D.StartAngle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty StartAngleProperty =
        DependencyProperty.Register(
            nameof(StartAngle),
            typeof(double),
            typeof(PieChart3D),
            new ChartPropertyMetadata(
                0.0,
                new PropertyChangedCallback(Chart3D.OnRebuildPropertyChanged),
                true,
                nameof(StartAngle)));

    /// <summary>
    /// Identifies the <see cref="RoundCornerType"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RoundCornerTypeProperty =
        DependencyProperty.Register(
            nameof(RoundCornerType),
            typeof(RoundCornerType),
            typeof(PieChart3D),
            new ChartPropertyMetadata(
                RoundCornerType.All,
                new PropertyChangedCallback(Chart3D.OnRebuildPropertyChanged),
                true,
                nameof(RoundCornerType)));

    /// <summary>
    /// Identifies the <see cref="DoughnutThickness"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DoughnutThicknessProperty =
        DependencyProperty.Register(
            nameof(DoughnutThickness),
            typeof(double),
            typeof(PieChart3D),
            new ChartPropertyMetadata(
                10.0,
                new PropertyChangedCallback(Chart3D.OnRebuildPropertyChanged),
                true,
                nameof(DoughnutThickness)));

    /// <summary>
    /// Identifies the <see cref="SliceLayout"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SliceLayoutProperty =
        DependencyProperty.Register(
            nameof(SliceLayout),
            typeof(SliceLayout),
            typeof(PieChart3D),
            new ChartPropertyMetadata(
                SliceLayout.Flat,
                new PropertyChangedCallback(Chart3D.OnRebuildPropertyChanged),
                true,
                nameof(SliceLayout)));

    /// <summary>
    /// Identifies the <see cref="DetachOrientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DetachOrientationProperty =
        DependencyProperty.Register(
            nameof(DetachOrientation),
            typeof(Orientation),
            typeof(PieChart3D),
            new ChartPropertyMetadata(
                Orientation.Horizontal,
                new PropertyChangedCallback(Chart3D.OnRebuildPropertyChanged),
                true,
                nameof(DetachOrientation)));

    /// <summary>
    /// Identifies the <see cref="CornerRadius3D"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CornerRadius3DProperty =
        DependencyProperty.Register(
            nameof(CornerRadius3D),
            typeof(double),
            typeof(PieChart3D),
            new ChartPropertyMetadata(
                2.0,
                new PropertyChangedCallback(Chart3D.OnRebuildPropertyChanged),
                true,
                nameof(CornerRadius3D)));

    /// <summary>
    /// One list per PieSeries, in series order, holding that series' label controls by slice index.
    /// A list is added even when the label type is Empty, so positions stay aligned with the
    /// series.
    /// </summary>
    private List<List<LabelPresenter>> innerLabels;
    private List<List<LabelPresenter>> outerLabels;

    /// <summary>
    /// Parallel to SelectableMeshes.Children: entry k describes the model at child index k. Slices
    /// are ordered series by series, then slice by slice. HitTest and RebuildDataSourceSlices
    /// depend on this alignment.
    /// </summary>
    private List<PieSlice> slices3D;
    /// <summary>
    /// Direction of the timer-driven value change: 1 adds 1 to the held slice on each tick, 0
    /// subtracts 1 while the value is above 0.
    /// </summary>
    private int operation = 0;

    /// <summary>
    /// Slice under the pointer when a button went down in ChangeValue mode. It is cleared on mouse
    /// up, which makes any later tick a no-op.
    /// </summary>
    private PieSlice enteredSlice;
    private DispatcherTimer timer;

    /// <summary>
    /// Initializes new instance of the <see cref="PieChart3D"/> class.
    /// </summary>
    public PieChart3D()
    {
        // Initializing is held true while defaults and collections are set up and reset to false
        // at the end.
        Initializing = true;
        ModelHeight = 10.0;

        innerLabels = new List<List<LabelPresenter>>();
        outerLabels = new List<List<LabelPresenter>>();
        slices3D = new List<PieSlice>();

        // The timer stays disabled until HandleMouseDown finds a slice. Its one-tick interval
        // makes it fire as often as the dispatcher allows, so values change continuously while a
        // button is held.
        timer = new DispatcherTimer();
        timer.IsEnabled = false;
        timer.Interval = TimeSpan.FromTicks(1);
        timer.Tick += Timer_Tick;

        Initializing = false;
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
        // Returns early when no slice is held, which covers ticks after mouse up.
        if (enteredSlice == null)
            return;

        ChartSeries s = Series[enteredSlice.SeriesIndex];

        var values = (s as PieSeries).Data;
        // The count check keeps SliceIndex within the current data when the data shrank after the
        // slice was recorded.
        if (values != null && values.Count > enteredSlice.SliceIndex)
        {
            if (operation == 1)
                values[enteredSlice.SliceIndex] += 1;
            else
            {
                // Decrementing stops at the first value that is 0 or less, so a held right button
                // never pushes a value below zero by itself.
                if (operation == 0 && values[enteredSlice.SliceIndex] > 0)
                    values[enteredSlice.SliceIndex] -= 1;
            }
        }
    }

    /// <summary>
    /// For each series, values come from DataSource when DataPath is set, and from the series' own
    /// data otherwise. Category names and summaries are then refreshed from the resulting values.
    /// </summary>
    internal override void BuildGeometry()
    {
        foreach (PieSeries series in Series)
        {
            if (!String.IsNullOrEmpty(series.DataPath))
                SetSeriesDataFromSource(series);
            else
                series.UpdateSeriesData();

            series.UpdateSeriesCategoryNames();
            series.UpdateSeriesSummaries();
        }
    }

    private void SetSeriesDataFromSource(PieSeries series)
    {
        // The data is cleared first. When DataSource has no default view, the series is left with
        // no values.
        series.Data.Clear();

        CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(DataSource);
        if (view == null) return;

        // Each item of the default view, in view order, becomes one slice value.
        foreach (object obj in view)
            series.Data.Add(GetDoubleValueFromPath(obj, series));
    }

    /// <summary>
    /// Reads the DataPath property of one source item through TypeDescriptor and parses its text as
    /// a double. Any exception from ToString or parsing, including a null property value, is
    /// caught, and the slice then gets 0.0.
    /// </summary>
    private double GetDoubleValueFromPath(object obj, PieSeries s)
    {
        PropertyDescriptor desc = TypeDescriptor.GetProperties(obj)[s.DataPath];
        object prop = desc.GetValue(obj);
        double value = 0.0;

        try
        {
            value = Double.Parse(prop.ToString());
        }
        catch (Exception)
        { }

        return value;
    }

    /// <summary>
    /// Clears a series' label texts unless it uses CustomText without a path. That case keeps the
    /// texts the user supplied, which UpdateLabelsData or UpdateOuterLabelsData then process. Texts
    /// are then read from DataSource when a label path is set, or generated from the series data
    /// for non-custom, non-empty label types.
    /// </summary>
    internal override void BuildLabels()
    {
        foreach (ChartSeries series in Series)
        {
            if (series is not PieSeries)
                continue;

            PieSeries s = series as PieSeries;

            if (s.InnerLabelType != LabelType.CustomText || s.InnerLabelPath.Length > 0)
                s.InnerLabel.Clear();
            if (s.OuterLabelType != LabelType.CustomText || s.OuterLabelPath.Length > 0)
                s.OuterLabel.Clear();

            if (s.InnerLabelType == LabelType.CustomText)
            {
                if (s.InnerLabelPath.Length > 0)
                    SetInnerLabelsFromSource(s);
                else if (s.InnerLabel.Count > 0)
                    s.UpdateLabelsData();
            }
            else if (s.InnerLabelType != LabelType.Empty)
                s.UpdateInnerLabelsSeriesData();

            if (s.OuterLabelType == LabelType.CustomText)
            {
                if (s.OuterLabelPath.Length > 0)
                    SetOuterLabelsFromSource(s);
                else if (s.OuterLabel.Count > 0)
                    s.UpdateOuterLabelsData();
            }
            else if (s.OuterLabelType != LabelType.Empty)
                s.UpdateOuterLabelsSeriesData();
        }
    }

    /// <summary>
    /// Appends one outer label text per DataSource item, in view order. BuildLabels has already
    /// cleared the list when a path is set.
    /// </summary>
    private void SetOuterLabelsFromSource(PieSeries series)
    {
        CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(DataSource);
        if (view == null) return;

        foreach (object obj in view)
            series.OuterLabel.Add(GetOuterStringValueFromPath(obj, series));
    }

    /// <summary>
    /// Returns the text form of the item's OuterLabelPath property, found by name through
    /// TypeDescriptor.
    /// </summary>
    private string GetOuterStringValueFromPath(object obj, PieSeries s)
    {
        PropertyDescriptor desc = TypeDescriptor.GetProperties(obj)[s.OuterLabelPath];
        object prop = desc.GetValue(obj);

        return prop.ToString();
    }

    /// <summary>
    /// Same as SetOuterLabelsFromSource, but for the inner labels and InnerLabelPath.
    /// </summary>
    private void SetInnerLabelsFromSource(PieSeries series)
    {
        CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(DataSource);
        if (view == null) return;

        foreach (object obj in view)
            series.InnerLabel.Add(GetInnerStringValueFromPath(obj, series));
    }

    private string GetInnerStringValueFromPath(object obj, PieSeries s)
    {
        PropertyDescriptor desc = TypeDescriptor.GetProperties(obj)[s.InnerLabelPath];
        object prop = desc.GetValue(obj);

        return prop.ToString();
    }

    /// <summary>
    /// Finds the three-dimensional mesh that is captured by a specified point.
    /// </summary>
    /// <param name="p">The specified point.</param>
    /// <returns>
    /// An instance of the <see cref="ChartHitTestResult3D" /> class that represents the 
    /// hit-test data for the queried visual object.
    /// </returns>
    public override ChartHitTestResult3D HitTest(Point p)
    {
        // The base result carries the raw 3D ray hit. A PieSlice is added only when a mesh was
        // hit.
        ChartHitTestResult3D result = base.HitTest(p);
        RayMeshGeometry3DHitTestResult hit3D = result._3DResult;
        if (hit3D != null)
            if (hit3D.MeshHit != null)
            {
                // The hit model's index among SelectableMeshes children is also its index in
                // slices3D, because RebuildSlices inserts models and adds slices in the same
                // order. The bounds check skips models that have no recorded slice.
                int id = SelectableMeshes.Children.IndexOf(hit3D.ModelHit as GeometryModel3D);
                if (id > -1 && id < slices3D.Count)
                {
                    PieSlice pieSlice = slices3D[id];
                    result.ChartElements.Add(pieSlice);
                }
            }

        return result;
    }

    /// <summary>
    /// Handles a mouse button press.
    /// </summary>
    /// <param name="sender">The mouse-button-down event sender.</param>
    /// <param name="e">The event arguments.</param>
    internal override void HandleMouseDown(object sender, MouseButtonEventArgs e)
    {
        base.HandleMouseDown(sender, e);

        if (Behavior == Behavior3D.ChangeValue)
        {
            // Capturing the viewport keeps mouse-up events coming to the chart even if the pointer
            // leaves the slice. HandleMouseUp then releases the capture.
            Mouse.Capture(Viewport, CaptureMode.Element);
            ChartHitTestResult3D hitTest = HitTest(e.GetPosition(this));
            if (hitTest.ChartElements != null && hitTest.ChartElements.Count > 0)
            {
                // The first element is expected to be the PieSlice added in HitTest. If it is not
                // a PieSlice, enteredSlice becomes null and the timer ticks do nothing.
                PieSlice slice = hitTest.ChartElements[0] as PieSlice;
                enteredSlice = slice;

                // Left button alone increases the value, right button alone decreases it. With
                // both or neither pressed, operation keeps its previous value, which starts at 0.
                if (e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released)
                    operation = 1;

                if (e.LeftButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Pressed)
                    operation = 0;

                timer.IsEnabled = true;
            }

        }

    }

    /// <summary>
    /// Handles a mouse move.
    /// </summary>
    /// <param name="sender">The mouse-move event sender.</param>
    /// <param name="e">The event arguments.</param>
    internal override void HandleMouseMove(object sender, MouseEventArgs e)
    {
        // Only forwards to the base chart; value changes are driven by the timer, not by pointer
        // movement.
        base.HandleMouseMove(sender, e);
    }

    /// <summary>
    /// Handles a mouse button release.
    /// </summary>
    /// <param name="sender">The mouse-button-up event sender.</param>
    /// <param name="e">The event arguments.</param>
    internal override void HandleMouseUp(object sender, MouseButtonEventArgs e)
    {
        base.HandleMouseUp(sender, e);

        // Releases the capture taken on mouse down. Stopping the timer and clearing enteredSlice
        // ends any value change in progress.
        Mouse.Capture(Viewport, CaptureMode.None);
        timer.IsEnabled = false;
        enteredSlice = null;
    }

    /// <summary>
    /// Rebuilds the 3D pie slices after a change of the exposed dependency properties of the 3D Chart.
    /// </summary>
    /// <param name="recreate">The rebuild flag passed to the base chart.</param>
    /// <param name="propertyName">The name of the changed property.</param>
    /// <param name="value">The new value of the property.</param>
    internal override void Rebuild(bool recreate, string propertyName, object value)
    {
        base.Rebuild(recreate, propertyName, value);

        // Nothing is rebuilt while rebuilding is disallowed or before Series exists; the base
        // rebuild has already run.
        if (!AllowRebuild || Series == null) return;

        // A DataSource change keeps the existing meshes and slices. Only the detachment
        // translations are reapplied, after every model's transform is reset so that no longer
        // detached slices return to the center.
        if (propertyName == nameof(DataSource))
        {
            for (int i = 0; i < SelectableMeshes.Children.Count; i++)
                SelectableMeshes.Children[i].Transform = null;

            int offset = 0;

            for (int i = 0; i < Series.Count; i++)
                if (Series[i] is PieSeries)
                {
                    PieSeries series3D = Series[i] as PieSeries;

                    RebuildDataSourceSlices(series3D, offset);

                    // offset counts the slices of earlier pie series, matching the flat child
                    // order. Example: series of 3 and 2 values start at offsets 0 and 3.
                    offset += series3D.Data.Count;
                }

            return;
        }

        // Total slice count across all pie series; models beyond it are removed from the end, and
        // models below it are reused in place by RebuildSlices.
        int newSliceCount = 0;

        for (int j = 0; j < Series.Count; j++)
            if (Series[j] is PieSeries)
                newSliceCount += (Series[j] as PieSeries).Data.Count;

        for (int i = SelectableMeshes.Children.Count - 1; i >= newSliceCount; i--)
            SelectableMeshes.Children.Remove(SelectableMeshes.Children[i]);

        for (int i = 0; i < SelectableMeshes.Children.Count; i++)
            SelectableMeshes.Children[i].Transform = null;

        int sliceIndex = 0;
        // slices3D is rebuilt from scratch in the same order the models are revisited, so the two
        // stay index-aligned.
        slices3D.Clear();

        for (int i = 0; i < Series.Count; i++)
            if (Series[i] is PieSeries)
            {
                PieSeries series3D = Series[i] as PieSeries;
                // Passes the position in Series as seriesIndex, which sets the ring radius and the
                // PieSlice.SeriesIndex used by Timer_Tick. sliceIndex is the running child index
                // where this series' models start.
                RebuildSlices(series3D, i, sliceIndex);

                sliceIndex += series3D.Data.Count;
            }
    }

    /// <summary>
    /// Builds one ring of slices for a series. The disk radius shapeWidth / 2 is split evenly among
    /// series. With width 100 and two series, series 0 spans radius 0–25 and series 1 spans 25–50,
    /// and DoughnutThickness is added to each inner edge, giving 10–25 and 35–50 at the default 10.
    /// Each slice sweeps value / total * 360 degrees from the running angle, so values 1 and 3 give
    /// 90 and 270 degrees.
    /// </summary>
    private void RebuildSlices(PieSeries series3D, int seriesIndex, int sliceIndex)
    {
        double innerRadius = Math.Max(DoughnutThickness, 0);

        double shapeWidth = GetEffectiveWidth();
        double shapeHeight = GetEffectiveHeight();
        // r is the outer radius of the preceding ring, which becomes this ring's inner edge before
        // the doughnut thickness is added.
        double r = shapeWidth / 2 / Series.Count * seriesIndex;

        double angle = StartAngle;
        double total = 0;

        foreach (double d in series3D.Data)
            total += d;
        for (int i = 0; i < series3D.Data.Count; i++)
        {
            TranslateTransform3D transform = null;

            double percent = series3D.Data[i] / total;
            double degrees = percent * 360.0;

            // The pie is centered in the XZ plane at (width / 2, width / 2), with slice height
            // along Y.
            Point3D center = new Point3D(shapeWidth / 2, 0, shapeWidth / 2);

            List<double> detachments = series3D.Detachments;

            // The detachment offset is built along -X (or +Y for vertical), then rotated to the
            // slice's middle angle. Only the difference from the center is kept as the model's
            // translation. Slices with no positive detachment get a null transform.
            if (detachments.Count > i && detachments[i] > 0)
            {
                Point3D detached = new Point3D();

                if (DetachOrientation == Orientation.Horizontal)
                    detached = new Point3D(center.X - detachments[i], center.Y, center.Z);
                else
                    detached = new Point3D(center.X, center.Y + detachments[i], center.Z);

                detached = RotatePointInOrientation(detached, center, angle + degrees / 2, Orientation.Horizontal);
                transform = new TranslateTransform3D(detached - center);
            }

            double depth = shapeHeight;

            if (SliceLayout == SliceLayout.Cascading)
                depth = shapeHeight / series3D.Data.Count * (i + 1);
            double radius = shapeWidth / 2 / Series.Count * (seriesIndex + 1);
            double innerValue = innerRadius + r;

            MeshGeometry3D grid;

            // An existing model at this child index has its geometry replaced in place. Only a new
            // model gets a material, built from the series fill for this slice, and is inserted at
            // this index.
            if (SelectableMeshes.Children.Count > sliceIndex + i)
                grid = ((SelectableMeshes.Children[sliceIndex + i] as GeometryModel3D).Geometry as MeshGeometry3D);
            else
                grid = new MeshGeometry3D();

            Point3DCollection positions = new Point3DCollection();
            PointCollection textureCoordinates = new PointCollection();
            Int32Collection indices = new Int32Collection();
            // The position lookup is passed to AddRoundedCylinder together with the three
            // collections it fills; all four are fresh for each slice.
            Dictionary<Point3D, int> hash = new Dictionary<Point3D, int>();

            AddRoundedCylinder(this, center, angle, degrees, 0, radius, RoundCornerType, CornerRadius3D, innerValue, depth, MeshFaceSize, true, true, Orientation.Horizontal, positions, textureCoordinates, indices, hash);

            grid.Positions = positions;
            grid.TextureCoordinates = textureCoordinates;
            grid.TriangleIndices = indices;

            if (SelectableMeshes.Children.Count <= sliceIndex + i)
            {
                DiffuseMaterial material = new DiffuseMaterial(series3D.GetFill(i));
                GeometryModel3D model = new GeometryModel3D(grid, material);

                if (RenderBackSides)
                    model.BackMaterial = material;

                SelectableMeshes.Children.Insert(sliceIndex + i, model);
            }

            // Set for reused and new models alike, so a model that was detached before loses its
            // offset when its detachment is gone.
            SelectableMeshes.Children[sliceIndex + i].Transform = transform;

            PieSlice p = new PieSlice();
            p.SeriesIndex = seriesIndex;
            p.SliceIndex = i;
            // Records the applied detachment, or 0 when none is positive, along with the start
            // angle, share and value that RefreshViewport and callers can read from the slice.
            p.Detachment = detachments.Count > i && detachments[i] > 0 ? detachments[i] : 0.0;
            p.StartAngle = angle;
            p.Percentage = percent;
            p.Value = series3D.Data[i];
            p.Fill = series3D.GetFill(i);

            slices3D.Add(p);

            angle += degrees;
        }
    }

    // Applies the detachment offsets to the slices built from a user-defined data source
    private void RebuildDataSourceSlices(PieSeries series3D, int sliceOffset)
    {
        double shapeWidth = GetEffectiveWidth();
        double angle = StartAngle;
        List<double> detachments = series3D.Detachments;
        double total = 0;

        foreach (double d in series3D.Data)
            total += d;

        for (int i = 0; i < series3D.Data.Count; i++)
        {
            // The angles are recomputed from the current data so each offset points along its
            // slice's middle angle, as in RebuildSlices.
            double degrees = series3D.Data[i] / total * 360;

            if (detachments.Count > i && detachments[i] > 0)
            {
                Point3D center = new Point3D(shapeWidth / 2, 0, shapeWidth / 2);
                Point3D detached = new Point3D();

                if (DetachOrientation == Orientation.Horizontal)
                    detached = new Point3D(center.X - detachments[i], center.Y, center.Z);
                else
                    detached = new Point3D(center.X, center.Y + detachments[i], center.Z);

                detached = RotatePointInOrientation(detached, center, angle + degrees / 2, Orientation.Horizontal);
                TranslateTransform3D transform = new TranslateTransform3D(detached - center);

                SelectableMeshes.Children[sliceOffset + i].Transform = transform;
                slices3D[sliceOffset + i].Detachment = detachments[i];
            }

            angle += degrees;
        }
    }

    internal override void UpdateDataLabels(string propertyName)
    {
        base.UpdateDataLabels(propertyName);
        // A ChartType change leaves the current labels in place.
        if (propertyName == "ChartType")
            return;

        // All label controls are discarded and recreated, so LabelCanvas holds only the labels of
        // the current series.
        innerLabels.Clear();
        outerLabels.Clear();
        LabelCanvas.Children.Clear();

        foreach (ChartSeries series in Series)
            if (series is PieSeries)
            {
                PieSeries s = series as PieSeries;
                int j = 0;

                double total = 0;
                foreach (double v in s.Data)
                    total += v;

                List<LabelPresenter> outer = new List<LabelPresenter>();

                outerLabels.Add(outer);

                if (s.OuterLabelType != LabelType.Empty)
                    for (int i = 0; i < s.Data.Count; i++)
                    {
                        LabelPresenter outerLabel = new LabelPresenter();

                        // CustomText uses the stored texts in order, one per slice. When
                        // CustomText has no stored texts, it falls through to the last branch and
                        // shows the raw value.
                        if (s.OuterLabelType == LabelType.CustomText && s.OuterLabel.Count > 0)
                        {
                            outerLabel.Content = s.OuterLabel[j];
                            j++;
                        }
                        else if (s.OuterLabelType == LabelType.Values)
                            outerLabel.Content = s.Data[i].ToString();
                        else if (s.OuterLabelType == LabelType.Percents)
                        {
                            // The share is shown with one decimal place: a value of 1 out of a
                            // total of 4 gives 25.0%, formatted with the current culture.
                            double v = (s.Data[i] / total) * 100;
                            outerLabel.Content = v.ToString("F1") + "%";
                        }
                        else
                            outerLabel.Content = s.Data[i].ToString();

                        outerLabel.FontSize = s.LabelFontSize;
                        outerLabel.FontFamily = s.LabelFontFamily;
                        outerLabel.FontStyle = s.LabelFontStyle;
                        outerLabel.FontWeight = s.LabelFontWeight;
                        outerLabel.Foreground = s.LabelForeground;
                        outerLabel.Background = s.LabelBackground;
                        outerLabel.BorderBrush = s.LabelBorderBrush;
                        outerLabel.BorderThickness = s.LabelBorderThickness;
                        // Every label copies the series' font, colors, border and effect. Only the
                        // text differs between outer and inner labels.
                        outerLabel.Effect = s.Effect;

                        outer.Add(outerLabel);
                        LabelCanvas.Children.Add(outerLabel);
                    }

                // The custom-text cursor restarts for the inner labels.
                j = 0;

                List<LabelPresenter> inner = new List<LabelPresenter>();

                innerLabels.Add(inner);

                if (s.InnerLabelType != LabelType.Empty)
                    for (int i = 0; i < s.Data.Count; i++)
                    {
                        LabelPresenter innerLabel = new LabelPresenter();
                        if (s.InnerLabelType == LabelType.CustomText && s.InnerLabel.Count > 0)
                        {
                            innerLabel.Content = s.InnerLabel[j];
                            j++;
                        }
                        else if (s.InnerLabelType == LabelType.Values)
                            innerLabel.Content = s.Data[i].ToString();
                        else if (s.InnerLabelType == LabelType.Percents)
                        {
                            double v = (s.Data[i] / total) * 100;
                            innerLabel.Content = v.ToString("F1") + "%";
                        }
                        else
                            innerLabel.Content = s.Data[i].ToString();

                        innerLabel.FontSize = s.LabelFontSize;
                        innerLabel.FontFamily = s.LabelFontFamily;
                        innerLabel.FontStyle = s.LabelFontStyle;
                        innerLabel.FontWeight = s.LabelFontWeight;
                        innerLabel.Foreground = s.LabelForeground;
                        innerLabel.Background = s.LabelBackground;
                        innerLabel.BorderBrush = s.LabelBorderBrush;
                        innerLabel.BorderThickness = s.LabelBorderThickness;
                        innerLabel.Effect = s.Effect;

                        inner.Add(innerLabel);
                        LabelCanvas.Children.Add(innerLabel);
                    }

            }
        // Forces a layout pass so the new labels have ActualWidth and ActualHeight, which
        // RefreshViewport uses to center them on their anchor points.
        this.UpdateLayout();
    }

    internal override void RefreshViewport()
    {
        base.RefreshViewport();

        if (!AllowRebuild)
            return;

        double shapeWidth = GetEffectiveWidth();
        double shapeHeight = GetEffectiveHeight();

        double innerRadius = Math.Max(DoughnutThickness, 0);

        // Maps 3D points under BaseVisual to 2D viewport coordinates, so labels on the 2D canvas
        // follow the current camera and rotation.
        GeneralTransform3DTo2D to2DTransform = BaseVisual.TransformToAncestor(Viewport);

        for (int i = 0; i < Series.Count; i++)
            if (Series[i] is PieSeries)
            {
                PieSeries s = Series[i] as PieSeries;

                double angle = StartAngle;
                double total = 0;

                foreach (double d in s.Data)
                    total += d;

                // outerLabels is indexed by the series position i here, while UpdateDataLabels
                // adds one list per pie series. The count check skips series with no list.
                if (s.OuterLabelType != LabelType.Empty && outerLabels.Count > i)
                {
                    List<LabelPresenter> outer = outerLabels[i];

                    for (int j = 0; j < outer.Count; j++)
                    {
                        double degrees = s.Data[j] / total * 360.0;

                        // Outer labels sit on the top face, or at the slice's own height in the
                        // cascading layout, which repeats the depth formula of RebuildSlices.
                        Point3D outerCenter = new Point3D(shapeWidth / 2, shapeHeight, shapeWidth / 2);
                        if (SliceLayout == SliceLayout.Cascading)
                            outerCenter.Y = shapeHeight / outer.Count * (j + 1);

                        double r = shapeWidth / 2 / Series.Count * (i + 1);

                        // The anchor is placed outside the ring's outer radius by half of
                        // OuterLabelOffset, pushed out by the slice's detachment, then rotated to
                        // the slice's middle angle.
                        Point3D outerPosition = new Point3D(outerCenter.X - r - s.OuterLabelOffset / 2, outerCenter.Y, outerCenter.Z);

                        if (DetachOrientation == Orientation.Horizontal)
                        {
                            if (s.Detachments.Count > j && s.Detachments[j] > 0)
                                outerPosition.X -= s.Detachments[j];
                        }
                        else
                            if (s.Detachments.Count > j && s.Detachments[j] > 0)
                            outerPosition.Y += s.Detachments[j];

                        // angle + degrees - degrees / 2 is the slice's middle angle. angle then
                        // advances by the full sweep for the next slice.
                        outerPosition = RotatePointInOrientation(outerPosition, outerCenter, angle + degrees - (degrees / 2), Orientation.Horizontal);
                        angle += degrees;

                        Point outerPosition2D = to2DTransform.Transform(outerPosition);
                        LabelPresenter label = outer[j];
                        // Subtracting half the measured size centers the label on the projected
                        // point.
                        Canvas.SetLeft(label, outerPosition2D.X - label.ActualWidth / 2);
                        Canvas.SetTop(label, outerPosition2D.Y - label.ActualHeight / 2);
                    }
                }

                if (s.InnerLabelType != LabelType.Empty && innerLabels.Count > i)
                {
                    List<LabelPresenter> inner = innerLabels[i];

                    for (int j = 0; j < inner.Count; j++)
                    {
                        double degrees = s.Data[j] / total * 360.0;

                        double radius = shapeWidth / 2 / Series.Count;
                        double r = radius * (i + 1);
                        // InnerLabelLocation is clamped to 0–1 and scales the ring width minus the
                        // doughnut thickness. Example: width 100, one series, thickness 10,
                        // location 0.5 gives max = (50 - 10) * 0.5 = 20.
                        double max = (radius - innerRadius) * Math.Min(Math.Max(s.InnerLabelLocation, 0), 1);

                        Point3D innerCenter = new Point3D(shapeWidth / 2, shapeHeight, shapeWidth / 2);
                        if (SliceLayout == SliceLayout.Cascading)
                            innerCenter.Y = shapeHeight / inner.Count * (j + 1);

                        // Continuing the example, x = 50 - 20 - 0 - 10 = 20, which is 30 from the
                        // center, halfway across the 10–50 band.
                        Point3D innerPosition = new Point3D(innerCenter.X - max - (i * radius) - innerRadius, innerCenter.Y, innerCenter.Z);

                        // Keeps the anchor between the center and this ring's outer edge (x from 0
                        // to 50 in the example) before any detachment is applied.
                        innerPosition.X = Math.Min(innerCenter.X, Math.Max(innerPosition.X, innerCenter.X - r));

                        if (DetachOrientation == Orientation.Horizontal)
                        {
                            if (s.Detachments.Count > j && s.Detachments[j] > 0)
                                innerPosition.X -= s.Detachments[j];
                        }
                        else
                            if (s.Detachments.Count > j && s.Detachments[j] > 0)
                            innerPosition.Y += s.Detachments[j];

                        innerPosition = RotatePointInOrientation(innerPosition, innerCenter, angle + degrees - (degrees / 2), Orientation.Horizontal);
                        angle += degrees;

                        Point innerPosition2D = to2DTransform.Transform(innerPosition);
                        LabelPresenter label = inner[j];
                        Canvas.SetLeft(label, innerPosition2D.X - label.ActualWidth / 2);
                        Canvas.SetTop(label, innerPosition2D.Y - label.ActualHeight / 2);
                    }
                }
            }
    }

    /// <summary>
    /// Gets or sets the angle from which pie slices are drawn.
    /// </summary>
    [Category("3DSettings"), Description("The angle from which pie slices are drawn.")]
    public double StartAngle
    {
        // Read through the dependency property, so styles, bindings and animations can supply the
        // value.
        get { return (double)GetValue(StartAngleProperty); }
        set { SetValue(StartAngleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the location of rounded corners.
    /// </summary>
    [Category("3DSettings"), Description("Specifies at which corners of the pie chart the CornerRadius3D property will be applied.")]
    public RoundCornerType RoundCornerType
    {
        // Passed to AddRoundedCylinder to choose the corners that CornerRadius3D rounds.
        get { return (RoundCornerType)GetValue(RoundCornerTypeProperty); }
        set { SetValue(RoundCornerTypeProperty, value); }
    }

    /// <summary>
    /// Gets or sets the inner radius of doughnut charts.
    /// </summary>
    [Category("3DSettings"), Description("The inner radius of doughnut charts.")]
    public double DoughnutThickness
    {
        // Despite the name, this value is the inner-radius offset of every ring; RebuildSlices
        // clamps negative values to 0.
        get { return (double)GetValue(DoughnutThicknessProperty); }
        set { SetValue(DoughnutThicknessProperty, value); }
    }

    /// <summary>
    /// Gets or sets the layout of the pie slices.
    /// </summary>
    [Category("3DSettings"), Description("The layout of the pie slices.")]
    public SliceLayout SliceLayout
    {
        // Read by RebuildSlices for mesh height and by RefreshViewport for label height.
        get { return (SliceLayout)GetValue(SliceLayoutProperty); }
        set { SetValue(SliceLayoutProperty, value); }
    }

    /// <summary>
    /// Gets or sets the orientation in which pie slices are detached.
    /// </summary>
    [Category("3DSettings"), Description("The orientation of the detached pie slices.")]
    public Orientation DetachOrientation
    {
        // Read when slices are offset and when labels follow detached slices.
        get { return (Orientation)GetValue(DetachOrientationProperty); }
        set { SetValue(DetachOrientationProperty, value); }
    }

    /// <summary>
    /// Gets or sets the corner radius of the 3D pie slices.
    /// </summary>
    [Category("3DSettings"), Description("The corner radius of the 3D pie slices.")]
    public double CornerRadius3D
    {
        // Passed to AddRoundedCylinder as the radius for the corners chosen by RoundCornerType.
        get { return (double)GetValue(CornerRadius3DProperty); }
        set { SetValue(CornerRadius3DProperty, value); }
    }
}
