using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Base of the two-dimensional charts: their series, legends and data source. A change of any
	/// of them lays the chart out again.
	/// </summary>
	[ContentProperty("Series")]
	public abstract partial class Chart : Control
	{
		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
			"DataSource", typeof(object), typeof(Chart), new PropertyMetadata(null, OnDataChanged));

		protected Chart()
		{
			Series = new ChartSeriesCollection();
			Series.CollectionChanged += OnSeriesCollectionChanged;
			Legends = new LegendsCollection();
			Legends.CollectionChanged += OnLegendsCollectionChanged;
		}

		/// <summary>
		/// Gets or sets the source (a list or a collection view) from which series read their data
		/// through their paths.
		/// </summary>
		public object DataSource
		{
			get { return GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Gets the series of the chart.
		/// </summary>
		public ChartSeriesCollection Series { get; private set; }

		/// <summary>
		/// Gets the legends of the chart; each lists the chart's series.
		/// </summary>
		public LegendsCollection Legends { get; private set; }

		/// <summary>
		/// Lays the chart out again and draws it.
		/// </summary>
		public abstract void UpdateChart();

		/// <summary>
		/// Change callback of the properties that change what the chart shows.
		/// </summary>
		internal static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as Chart).UpdateChart();
		}

		void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
				foreach (ChartSeries series in e.OldItems)
				{
					series.DataChanged -= OnSeriesChanged;
					series.AppearanceChanged -= OnSeriesChanged;
				}
			if (e.NewItems != null)
				foreach (ChartSeries series in e.NewItems)
				{
					series.DataChanged += OnSeriesChanged;
					series.AppearanceChanged += OnSeriesChanged;
				}
			UpdateChart();
		}

		void OnLegendsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
				foreach (Legend legend in e.NewItems)
					legend.ItemsSource = Series;
		}

		void OnSeriesChanged(object sender, System.EventArgs e)
		{
			UpdateChart();
		}
	}
}
