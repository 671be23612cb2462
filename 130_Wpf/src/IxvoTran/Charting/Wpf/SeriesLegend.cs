using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A legend that lists labels with the brushes they stand for (the i-th label beside the i-th
	/// brush), in a row or a column, instead of the chart's series.
	/// </summary>
	public class SeriesLegend : Legend
	{
		public static readonly DependencyProperty BrushesSourceProperty = DependencyProperty.Register(
			"BrushesSource", typeof(BrushCollection), typeof(SeriesLegend), new PropertyMetadata(null, OnSourceChanged));
		public static readonly DependencyProperty LabelsSourceProperty = DependencyProperty.Register(
			"LabelsSource", typeof(IList), typeof(SeriesLegend), new PropertyMetadata(null, OnSourceChanged));
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			"Orientation", typeof(Orientation), typeof(SeriesLegend), new PropertyMetadata(Orientation.Vertical, OnSourceChanged));

		List<UIElement> entries = new List<UIElement>();

		public BrushCollection BrushesSource
		{
			get { return (BrushCollection)GetValue(BrushesSourceProperty); }
			set { SetValue(BrushesSourceProperty, value); }
		}

		public IList LabelsSource
		{
			get { return (IList)GetValue(LabelsSourceProperty); }
			set { SetValue(LabelsSourceProperty, value); }
		}

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as SeriesLegend).BuildEntries();
		}

		/// <summary>
		/// The chart hands each legend its series; this legend keeps its own entries.
		/// </summary>
		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			if (newValue != entries)
				ItemsSource = entries;
		}

		void BuildEntries()
		{
			FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
			panel.SetValue(StackPanel.OrientationProperty, Orientation);
			ItemsPanel = new ItemsPanelTemplate(panel);

			entries = new List<UIElement>();
			int count = LabelsSource != null ? LabelsSource.Count : 0;
			for (int i = 0; i < count; i++)
			{
				StackPanel entry = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
				entry.Children.Add(new Rectangle
				{
					Width = 10,
					Height = 10,
					Margin = new Thickness(0, 0, 4, 0),
					Fill = BrushesSource != null && BrushesSource.Count > 0 ? BrushesSource[i % BrushesSource.Count] : null
				});
				entry.Children.Add(new TextBlock { Text = System.Convert.ToString(LabelsSource[i]) });
				entries.Add(entry);
			}
			ItemsSource = entries;
		}
	}
}
