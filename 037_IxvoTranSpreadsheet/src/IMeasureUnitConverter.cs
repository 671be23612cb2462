namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Converts values between units of measure of different types (device and logical units).
	/// </summary>
	internal interface IMeasureUnitConverter
	{
		/// <summary>
		/// Checks whether a value in <paramref name="sourceUnit"/> can be converted to <paramref name="targetUnit"/>.
		/// </summary>
		bool CanConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit);

		/// <summary>
		/// Converts a value in <paramref name="sourceUnit"/> to <paramref name="targetUnit"/>.
		/// </summary>
		double ConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit, double value, Axis axis, object param);

		/// <summary>
		/// Checks whether a value in <paramref name="sourceUnit"/> can be converted to <paramref name="targetUnit"/>,
		/// the converter belonging to <paramref name="targetUnit"/>.
		/// </summary>
		bool CanConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit);

		/// <summary>
		/// Converts a value in <paramref name="sourceUnit"/> to <paramref name="targetUnit"/>,
		/// the converter belonging to <paramref name="targetUnit"/>.
		/// </summary>
		double ConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit, double value, Axis axis, object param);
	}
}
