using System;
using System.Drawing;
using IxvoTran.Charting.WinForms;

namespace IxvoTran.Spreadsheet
{
	internal class PixelConverter : IMeasureUnitConverter
	{
		#region IMeasureUnitConverter implementation

		/// <summary>
		/// Checks whether conversion from specified 
		/// source unit to specified target unit is supported.
		/// </summary>
		/// <param name="sourceUnit">
		/// The source unit.
		/// </param>
		/// <param name="targetUnit">
		/// The target unit.
		/// </param>
		/// <returns>
		/// Returns true if the conversion is supported; 
		/// otherwise false.
		/// </returns>
		public bool CanConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit)
		{
			// Only conversions to logical units are supported; the source unit type is not
			// checked.
			return targetUnit.Type == MeasureUnitType.Logical;
		}

		/// <summary>
		/// Converts from the specified source unit
		///  to the specified target unit.
		/// </summary>
		/// <param name="sourceUnit">
		/// The source unit.
		/// </param>
		/// <param name="targetUnit">
		/// The target unit.
		/// </param>
		/// <param name="value">
		/// The source value.
		/// </param>
		/// <param name="axis">
		/// Indicator for the direction of the conversion.
		/// </param>
		/// <param name="param">
		/// Additional data.
		/// </param>
		/// <returns>
		/// The value converted to the specified target unit.
		/// </returns>
		public double ConvertTo(
			MeasureUnit sourceUnit,
			MeasureUnit targetUnit,
			double value,
			Axis axis,
			object param)
		{
			if (targetUnit.Type != MeasureUnitType.Logical)
				throw new InvalidOperationException(
					@"Invalid target unit type.");
			// Any axis other than X uses vertical resolution.
			double dpi = axis == Axis.X ? GetDpiX(param) : GetDpiY(param);
			// Source amount is divided by dpi, so a source Amount of 96 at 96 dpi gives 1 per
			// value; value 10 with target Amount 1 yields 10.
			return sourceUnit.Amount / dpi * value / targetUnit.Amount;
		}

		/// <summary>
		/// Checks whether conversion from specified 
		/// target unit to specified source unit is supported.
		/// </summary>
		/// <param name="targetUnit">
		/// The target unit.
		/// </param>
		/// <param name="sourceUnit">
		/// The source unit.
		/// </param>
		/// <returns>
		/// Returns true if the conversion is supported; 
		/// otherwise false.
		/// </returns>
		public bool CanConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit)
		{
			return sourceUnit.Type == MeasureUnitType.Logical;
		}

		/// <summary>
		/// Converts from the specified target unit
		///  to the specified source unit.
		/// </summary>
		/// <param name="targetUnit">
		/// The target unit.
		/// </param>
		/// <param name="sourceUnit">
		/// The source unit.
		/// </param>
		/// <param name="value">
		/// The target value.
		/// </param>
		/// <param name="axis">
		/// Indicator for the direction of the conversion.
		/// </param>
		/// <param name="param">
		/// Additional data.
		/// </param>
		/// <returns>
		/// The value converted to the specified source unit.
		/// </returns>
		public double ConvertFrom(
			MeasureUnit targetUnit,
			MeasureUnit sourceUnit,
			double value,
			Axis axis,
			object param)
		{
			if (sourceUnit.Type != MeasureUnitType.Logical)
				throw new InvalidOperationException(
					@"Invalid source unit type.");
			double dpi = axis == Axis.X ? GetDpiX(param) : GetDpiY(param);
			// Inverse of ConvertTo: value 10 at 96 dpi with source Amount 1 and target Amount 96
			// yields 10.
			return value * dpi * sourceUnit.Amount / targetUnit.Amount;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Resolution comes from whichever drawing object is passed; checks run in order and the
		/// first matching type wins.
		/// </summary>
		private double GetDpiX(object resource)
		{
			if (resource is Graphics)
				return ((Graphics)resource).DpiX;
			if (resource is IxvoTran.Drawing.IGraphics)
				return ((IxvoTran.Drawing.IGraphics)resource).DpiX;
			if (resource is IResolution)
				return ((IResolution)resource).DpiX;
			// With no recognised resolution source, including null, the standard 96 dpi is
			// assumed.
			return 96;
		}

		private double GetDpiY(object resource)
		{
			if (resource is Graphics)
				return ((Graphics)resource).DpiY;
			if (resource is IxvoTran.Drawing.IGraphics)
				return ((IxvoTran.Drawing.IGraphics)resource).DpiY;
			if (resource is IResolution)
				return ((IResolution)resource).DpiY;

			return 96;
		}

		#endregion
	}
}
