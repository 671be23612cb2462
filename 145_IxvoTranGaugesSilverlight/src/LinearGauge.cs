using System;
using System.Windows;
using System.Windows.Controls;
using GaugeGeometry;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Represents a linear gauge or scale which consists of a single axis.
	/// </summary>
	public class LinearGauge : ItemsControl
	{
		#region Fields

		static Type typeOfThis = typeof(LinearGauge);

		/// <summary>
		/// Identifies the Orientation dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeOfThis,
				new PropertyMetadata(Orientation.Horizontal, OnOrientationChanged));

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a LinearGauge control.
		/// </summary>
		public LinearGauge()
		{
			DefaultStyleKey = typeOfThis;
			// Called in the constructor because the property-changed callback does not run for the
			// default Horizontal value.
			UpdateStyle();
		}

		/// <summary>
		/// Gets or sets the orientation of the gauge.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Provides implementation for the Orientation property.
		/// </summary>
		/// <param name="d">Specifies the object, on which the property is changed.</param>
		/// <param name="e">Specifies state information and event specific data.</param>
		private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only registered on LinearGauge, so the cast is expected to succeed.
			LinearGauge gauge = d as LinearGauge;
			gauge.UpdateStyle();
		}

		/// <summary>
		/// Swaps the whole style when the orientation changes, so the horizontal and vertical
		/// templates each live in their own resource.
		/// </summary>
		private void UpdateStyle()
		{
			string style = "linearGaugeHorizontal";
			if (Orientation == Orientation.Vertical)
				style = "linearGaugeVertical";

			// A missing resource leaves Style null instead of throwing.
			Style = ResourceFinder.FindResource(style) as Style;
		}

		#endregion
	}
}
