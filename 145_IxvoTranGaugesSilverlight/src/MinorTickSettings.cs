using System;
using System.Windows;
using GaugeGeometry;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// Represents settings for the minor ticks of a linear gauge.
	/// </summary>
	public class MinorTickSettings : TickSettings
	{
		#region Fields

		private static Type typeOfThis = typeof(MinorTickSettings);

		#endregion

		/// <summary>
		/// Constructs a MinorTickSettings instance.
		/// </summary>
		public MinorTickSettings()
		{
			// The style is looked up by resource key; if it is not found or is not a Style, Style
			// becomes null.
			Style = ResourceFinder.FindResource("minorTickSettings") as Style;
		}

		/// <summary>
		/// Gets the type of the ticks.
		/// </summary>
		public override TickType TickType
		{
			// Fixed, so an instance always reports minor ticks.
			get { return TickType.Minor; }
		}
	}
}
