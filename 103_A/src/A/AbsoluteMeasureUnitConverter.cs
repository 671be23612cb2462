/*
 * Converts an amount between two MeasureUnits when the target unit's Type is HEV.P, scaling by the
 * device's horizontal DPI when direction is XEV.P and by its vertical DPI otherwise. A device that
 * is not a GEV counts as 96 DPI. P and O say whether a pair can be converted, and V and K convert
 * in opposite directions.
 */
using System;
using System.Windows;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	internal class AbsoluteMeasureUnitConverter : OEV
	{
		public AbsoluteMeasureUnitConverter()
		{
		}

		public Boolean P(MeasureUnit sourceUnit, MeasureUnit targetUnit)
		{
			return targetUnit.Type == HEV.P;
		}

		public Double V(MeasureUnit sourceUnit, MeasureUnit targetUnit, Double amount, XEV direction, Object device)
		{
			if (targetUnit.Type != HEV.P)
				throw new InvalidOperationException();

			Double scale = direction == XEV.P ? GetDpiX(device) : GetDpiY(device);
			// With sourceUnit.Amount 1, a non-GEV device (96) and targetUnit.Amount 1, an amount
			// of 192 becomes 2. K turns 2 back into 192.
			return (sourceUnit.Amount / scale) * amount / targetUnit.Amount;
		}

		public Boolean O(MeasureUnit sourceUnit, MeasureUnit targetUnit)
		{
			return targetUnit.Type == HEV.P;
		}

		public Double K(MeasureUnit sourceUnit, MeasureUnit targetUnit, Double amount, XEV direction, Object device)
		{
			if (targetUnit.Type != HEV.P)
				throw new InvalidOperationException();

			Double scale = direction == XEV.P ? GetDpiX(device) : GetDpiY(device);
			return amount * scale * targetUnit.Amount / sourceUnit.Amount;
		}

		private Double GetDpiX(Object device)
		{
			if (device is GEV)
				return ((GEV)device).DpiX;

			return 96.0d;
		}

		private Double GetDpiY(Object device)
		{
			if (device is GEV)
				return ((GEV)device).DpiY;

			return 96.0d;
		}
	}
}
