using System;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Provides data for the AxisBase.QueryLabelValue event.
	/// </summary>
	public class QueryLabelValueEventArgs : EventArgs
	{
		/// <summary>
		/// Value of the label as calculated by the settings.
		/// You can change this value to generate different labels.
		/// </summary>
		public double CalculatedLabelValue { get; internal set; }

		/// <summary>
		/// Gets the settings that produced the event.
		/// </summary>
		public TickSettings Settings { get; internal set; }

		/// <summary>
		/// You can use this property to customize the label value.
		/// </summary>
		public object NewValue { get; set; }
	}
}
