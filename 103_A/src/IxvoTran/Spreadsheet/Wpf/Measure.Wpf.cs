namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The WPF part of Measure (the rest is 037's Measure.cs, built as its WPF twin).
	/// </summary>
	public partial class Measure
	{
		/// <summary>
		/// The amount in device-independent pixels (96 per inch).
		/// </summary>
		internal double ConvertToPixels()
		{
			return ConvertTo(MeasureUnit.Pixel).Amount;
		}

		/// <summary>
		/// Subtracts an amount in the measure's own unit (the object drag sets offsets this way).
		/// </summary>
		public static Measure operator -(Measure measure, double amount)
		{
			return new Measure(measure.Amount - amount, measure.Unit);
		}
	}
}
