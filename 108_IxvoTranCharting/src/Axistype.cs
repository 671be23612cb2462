using System.ComponentModel;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the axis type.
	/// You can use this enumeration type to specify the axis that will be copied/moved
	/// by the MoveAxis/CopyAxis methods, of the Chart class.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum AxisType
	{
		/// <summary>
		/// Move/copy the x-axis.
		/// </summary>
		XAxis,

		/// <summary>
		/// Move/copy the y-axis.
		/// </summary>
		YAxis,

		/// <summary>
		/// Move/copy the y2-axis.
		/// </summary>
		Y2Axis
	}
}
