using System;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A legend of a chart: lists the chart's series, which the chart hands it as items.
	/// </summary>
	public class Legend : ItemsControl
	{
		/// <summary>
		/// Raised when a property that sets the look of the legend changed, so the chart lays
		/// itself out again.
		/// </summary>
		public event EventHandler AppearanceChanged;

		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Only the legend's own look counts; its items are the chart's series, and its size
			// follows the chart's layout.
			if (e.Property == ForegroundProperty || e.Property == BackgroundProperty ||
				e.Property == BorderBrushProperty || e.Property == BorderThicknessProperty ||
				e.Property == FontFamilyProperty || e.Property == FontSizeProperty ||
				e.Property == VisibilityProperty)
				AppearanceChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
