#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	/// <summary>
	/// How the stamped labels are rotated
	/// </summary>
	public enum LabelRotation
	{
		/// <summary>
		/// Labels are not rotated
		/// </summary>
		None,

		/// <summary>
		/// Label rotation is determined automatically based on label angle
		/// </summary>
		Auto,

		/// <summary>
		/// Horizontal labels are rotated so that their bottom side faces towards the gauge center
		/// </summary>
		BaselineToCenter,

		/// <summary>
		/// Horizontal labels are rotated so that their bottom side faces away from the gauge center
		/// </summary>
		BaselineAwayFromCenter,

		/// <summary>
		/// Labels are rotated so that they rotate along with the gauge
		/// </summary>
		Sideways
	}
}
