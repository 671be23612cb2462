namespace IxvoTran.Diagramming
{
	// Joined from 037_IxvoTranSpreadsheet/src/IMeasureUnitConverter.cs (the spreadsheet's copy of
	// the same MeasureUnit design); public here, since MeasureUnit's public constructor takes it.
	/// <summary>
	/// Converts values between a unit that needs context (device resolution, reference size) and
	/// other units.
	/// </summary>
	public interface IMeasureUnitConverter
	{
		bool CanConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit);

		double ConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit, double value, Axis axis, object param);

		bool CanConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit);

		double ConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit, double value, Axis axis, object param);
	}
}
