#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	using System.Windows;

	/// <summary>
	/// Tick settings for the middle tier of ticks, between major and minor.
	/// </summary>
	public class MiddleTickSettings : TickSettings
	{
		static readonly System.Type OwnerType = typeof(MiddleTickSettings);

		public MiddleTickSettings()
		{
			// Takes its default look from the shared MiddleTickSettings resource style.
			Style = GaugeGeometry.ResourceFinder.FindResource("MiddleTickSettings") as Style;
		}

		public override TickType TickType
		{
			get { return TickType.Middle; }
		}
	}
}
