using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// The base of the report charts, which draw their data context through the WPF charts.
	/// </summary>
	[Description("The base class of the report charts.")]
	public abstract class Chart : ReportItem
	{
		private static readonly Type ownerType = typeof(Chart);

		protected Chart()
		{
		}

		internal Chart(Chart source)
			: base(source)
		{
			Brushes = source.Brushes;
			ChartBrush = source.ChartBrush;
			ChartStroke = source.ChartStroke;
			ChartStrokeThickness = source.ChartStrokeThickness;
			LabelBackground = source.LabelBackground;
		}

		/// <summary>
		/// Each chart makes its own copy; the copy constructors copy the chart's properties.
		/// </summary>
		internal abstract Chart CreateCopy();

		/// <summary>
		/// The copy plots the chart's own data context, or else the one in effect. A single object
		/// (a master row) is plotted through its detail rows, which the report's QueryDetails
		/// event gives, as the aggregate functions do.
		/// </summary>
		internal override ReportItem CopyFor(RenderContext context)
		{
			Chart copy = CreateCopy();

			object data = ReadLocalValue(DataContextProperty) != DependencyProperty.UnsetValue ?
				DataContext : context.DataContext;
			if (!(data is IEnumerable) && data != null && Report != null)
				data = Report.GetEnumerableContext(this, data);
			copy.DataContext = data;

			return copy;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the brushes of the chart's values or series; when null, ChartBrush fills
		/// them all.
		/// </summary>
		[Category("Appearance")]
		[Description("The brushes of the chart's values or series.")]
		public BrushCollection Brushes
		{
			get { return (BrushCollection)GetValue(BrushesProperty); }
			set { SetValue(BrushesProperty, value); }
		}

		public static readonly DependencyProperty BrushesProperty = DependencyProperty.Register(
			"Brushes", typeof(BrushCollection), ownerType, new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the brush that fills the chart's elements when Brushes is null.
		/// </summary>
		[Category("Appearance")]
		[Description("The brush that fills the chart's elements when Brushes is not set.")]
		public Brush ChartBrush
		{
			get { return (Brush)GetValue(ChartBrushProperty); }
			set { SetValue(ChartBrushProperty, value); }
		}

		public static readonly DependencyProperty ChartBrushProperty = DependencyProperty.Register(
			"ChartBrush", typeof(Brush), ownerType, new PropertyMetadata(System.Windows.Media.Brushes.LightSteelBlue));

		/// <summary>
		/// Gets or sets the brush that outlines the chart's elements.
		/// </summary>
		[Category("Appearance")]
		[Description("The brush that outlines the chart's elements.")]
		public Brush ChartStroke
		{
			get { return (Brush)GetValue(ChartStrokeProperty); }
			set { SetValue(ChartStrokeProperty, value); }
		}

		public static readonly DependencyProperty ChartStrokeProperty = DependencyProperty.Register(
			"ChartStroke", typeof(Brush), ownerType, new PropertyMetadata(System.Windows.Media.Brushes.Black));

		/// <summary>
		/// Gets or sets the thickness of the outlines of the chart's elements.
		/// </summary>
		[Category("Appearance")]
		[Description("The thickness of the outlines of the chart's elements.")]
		public double ChartStrokeThickness
		{
			get { return (double)GetValue(ChartStrokeThicknessProperty); }
			set { SetValue(ChartStrokeThicknessProperty, value); }
		}

		public static readonly DependencyProperty ChartStrokeThicknessProperty = DependencyProperty.Register(
			"ChartStrokeThickness", typeof(double), ownerType, new PropertyMetadata(1.0));

		/// <summary>
		/// Gets or sets the background of the chart's labels.
		/// </summary>
		[Category("Appearance")]
		[Description("The background of the chart's labels.")]
		public Brush LabelBackground
		{
			get { return (Brush)GetValue(LabelBackgroundProperty); }
			set { SetValue(LabelBackgroundProperty, value); }
		}

		public static readonly DependencyProperty LabelBackgroundProperty = DependencyProperty.Register(
			"LabelBackground", typeof(Brush), ownerType, new PropertyMetadata(null));

		#endregion
	}
}
