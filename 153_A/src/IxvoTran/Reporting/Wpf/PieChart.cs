namespace IxvoTran.Reporting.Wpf
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using IxvoTran.Charting.Wpf;

	/// <summary>
	/// An element, which can render data as pie chart.
	/// </summary>
	[
	Description("An element, which can render data as pie chart.")
	]
    public class PieChart : Chart
    {
        /// <summary>
        /// Initializes a new instance of the PieChart class.
        /// </summary>
        public PieChart()
        {
        }

		/// <summary>
		/// Copies the pie-specific properties. The base constructor copies the rest from the
		/// prototype.
		/// </summary>
		internal PieChart(PieChart prototype)
		: base (prototype)
		{
            TargetMember = prototype.TargetMember;
            TitleMember = prototype.TitleMember;
            InnerLabelType = prototype.InnerLabelType;
            InnerLabelLocation = prototype.InnerLabelLocation;
            OuterLabelType = prototype.OuterLabelType;
            OuterLabelOffset = prototype.OuterLabelOffset;
		}
        
        /// <summary>
        /// Gets or sets the name of the property or member of the bound object, 
        /// that will be plotted.
        /// </summary>
        [
        Category("Data"),
        Description("The name of the property or member of the bound object, that will be plotted.")
        ]
        public string TargetMember
        {
            get { return (string)GetValue(TargetMemberProperty); }
            set { SetValue(TargetMemberProperty, value); }
        }
        private static readonly Type _typeofThis = typeof(PieChart);
        /// <summary>
        /// Dependency property fot the <see cref="TargetMember"/> property.
        /// </summary>
        public static readonly DependencyProperty TargetMemberProperty =
            DependencyProperty.Register("TargetMember", typeof(string), _typeofThis,
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the name of the property or member of the bound object, 
        /// that contains a title for the plotted value.
        /// </summary>
        [
        Category("Data"),
        Description("The name of the property or member of the bound object, that contains a title for the plotted value.")
        ]
        public string TitleMember
        {
            get { return (string)GetValue(TitleMemberProperty); }
            set { SetValue(TitleMemberProperty, value); }
        }
        /// <summary>
        /// Dependency property fot the <see cref="TitleMember"/> property.
        /// </summary>
        public static readonly DependencyProperty TitleMemberProperty =
            DependencyProperty.Register("TitleMember", typeof(string), _typeofThis,
            new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the type of the inner labels.
        /// </summary>
        [
        Category("Appearance"),
        Description("The type of the inner labels.")
        ]
        public LabelType InnerLabelType
        {
            get { return (LabelType)GetValue(InnerLabelTypeProperty); }
            set { SetValue(InnerLabelTypeProperty, value); }
        }
        /// <summary>
        /// Dependency property for the <see cref="InnerLabelType"/> property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelTypeProperty =
            DependencyProperty.Register("InnerLabelType", typeof(LabelType), typeof(PieChart), 
            new PropertyMetadata(LabelType.ChartData));

        /// <summary>
        /// Gets or sets the position of the inner labels.
        /// </summary>
        public double InnerLabelLocation
        {
            get { return (double)GetValue(InnerLabelLocationProperty); }
            set { SetValue(InnerLabelLocationProperty, value); }
        }
        /// <summary>
        /// Dependency property for the <see cref="InnerLabelLocation"/> property.
        /// </summary>
        public static readonly DependencyProperty InnerLabelLocationProperty =
            DependencyProperty.Register("InnerLabelLocation", typeof(double), typeof(PieChart),
            new PropertyMetadata(0.85));

        /// <summary>
        /// Gets or sets the type of the outer labels.
        /// </summary>
        [
        Category("Appearance"),
        Description("The type of the outer labels.")
        ]
        public LabelType OuterLabelType
        {
            get { return (LabelType)GetValue(OuterLabelTypeProperty); }
            set { SetValue(OuterLabelTypeProperty, value); }
        }
        /// <summary>
        /// Dependency property for the <see cref="OuterLabelType"/> property.
        /// </summary>
        public static readonly DependencyProperty OuterLabelTypeProperty =
            DependencyProperty.Register("OuterLabelType", typeof(LabelType), typeof(PieChart), 
            new PropertyMetadata(LabelType.CustomText));

        /// <summary>
        /// Gets or sets the offset of the outer labels.
        /// </summary>
        public double OuterLabelOffset
        {
            get { return (double)GetValue(OuterLabelOffsetProperty); }
            set { SetValue(OuterLabelOffsetProperty, value); }
        }
        /// <summary>
        /// Dependency property for the <see cref="OuterLabelOffset"/> property.
        /// </summary>
        public static readonly DependencyProperty OuterLabelOffsetProperty =
            DependencyProperty.Register("OuterLabelOffset", typeof(double), typeof(PieChart),
            new PropertyMetadata(5.0));

        internal override void Render(Rect r, RenderTargetContext p)
        {
            // Draws only when DataContext yields a CollectionView. With a null DataContext or any
            // other view type, nothing is rendered.
            CollectionView view = CollectionViewSource.GetDefaultView(DataContext) as CollectionView;
            if (view == null)
                return;
            
            // The title is collapsed and all margins are zero so the pie fills the whole allotted
            // rectangle r.
            Charting.Wpf.PieChart pie = new Charting.Wpf.PieChart
            {
                SnapsToDevicePixels = true,
                DataSource = view,
                Width = r.Width,
                Height = r.Height,
                Background = Background,
                BorderBrush = BorderBrush,
                BorderThickness = BorderThickness,
                CornerRadius = new CornerRadius(0),
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Title = "",
                TitleVisibility = Visibility.Collapsed,
                TitleMargin = new Thickness(0),
                PlotAreaMargin = new Thickness(0),
             };

            PieSeries series = new PieSeries();
            series.DataPath = TargetMember;
            // Without a TitleMember, an empty outer label array is set so slices get no outer
            // titles.
            if (!string.IsNullOrEmpty(TitleMember))
                series.OuterLabelPath = TitleMember;
            else
                series.OuterLabel = new string[0];
            if (Brushes != null)
            {
                // One stroke is added per fill, so Fills and Strokes always have the same count.
                for (int i = 0; i < Brushes.Count; i++)
                {
                    series.Fills.Add(Brushes[i]);
                    series.Strokes.Add(ChartStroke);
                }
            }
            else
            {
                // Without Brushes, every slice uses the single ChartBrush.
                series.Fills.Add(ChartBrush);
                series.Strokes.Add(ChartStroke);
            }
            series.StrokeThickness = ChartStrokeThickness;
            series.OuterLabelType = OuterLabelType;
            series.OuterLabelOffset = OuterLabelOffset;
            series.InnerLabelType = InnerLabelType;
            series.InnerLabelLocation = InnerLabelLocation;
            series.LabelFontFamily = Report.GetFontFamily(this);
            series.LabelBackground = LabelBackground;

            pie.Series.Add(series);

            // Without a Report there is no prerender hook, and the chart built here is drawn as
            // is.
            bool ok = true;
            UIElement internalVisual = pie;

            if (Report != null)
                ok = Report.TryPrerender(this, internalVisual, RectExtensions.GetSize(r), out internalVisual);
            
            if (ok)
                p.RenderTarget.Render(internalVisual, r.Left, r.Top);
        }

        /// <summary>
        /// Returns a new copy built by the prototype constructor, not this instance.
        /// </summary>
        internal override Chart CreateCopy()
        {
            return new PieChart(this);
        }
	}
}
