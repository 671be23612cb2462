using System;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies the unit of a <see cref="Location"/> or <see cref="Dimension"/> component.
	/// </summary>
	public enum MeasureUnit
	{
		/// <summary>
		/// The value is in the report's document units (its MeasureUnit).
		/// </summary>
		Document,
		/// <summary>
		/// The value is a percentage of the parent's space.
		/// </summary>
		Percent,
		/// <summary>
		/// The value is a percentage of the space left in the parent once the other values are resolved.
		/// </summary>
		PercentRemainder
	}
}
