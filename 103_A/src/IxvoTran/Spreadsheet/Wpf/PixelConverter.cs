using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Converts between pixels and other units.
    /// </summary>
    class PixelConverter : IMeasureUnitConverter
    {
        /// <summary>
        /// Determines if the specified measurement
        /// unit can be converted to the target unit.
        /// </summary>
        public bool CanConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit)
        {
            // Only conversion into logical units is supported; the source unit may be of any type.
            return targetUnit.Type == MeasureUnitType.Logical;
        }

        /// <summary>
        /// Converts the specified value to target value.
        /// </summary>
        public double ConvertTo(MeasureUnit sourceUnit, MeasureUnit targetUnit, double value, Axis axis, object param)
        {
            if (targetUnit.Type != MeasureUnitType.Logical)
                throw new System.InvalidOperationException("Invalid target measurement unit");

            // Horizontal values use the X resolution; any other axis uses the Y resolution.
            double dpi = axis == Axis.X ? ResolutionX(param) : ResolutionY(param);

            // The value is divided by dpi and scaled by the ratio of unit amounts: 96 at 96 dpi
            // with both amounts 1 gives 1.
            return sourceUnit.Amount / dpi * value / targetUnit.Amount;
        }
        
        /// <summary>
        /// Determines if the specified measurement
        /// unit can be converted from the source unit.
        /// </summary>
        public bool CanConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit)
        {
            return sourceUnit.Type == MeasureUnitType.Logical;
        }

        /// <summary>
        /// Converts the specified value from source value.
        /// </summary>
        public double ConvertFrom(MeasureUnit targetUnit, MeasureUnit sourceUnit, double value, Axis axis, object param)
        {
            if (sourceUnit.Type != MeasureUnitType.Logical)
                throw new System.InvalidOperationException("Invalid source measurement unit");

            double dpi = axis == Axis.X ? ResolutionX(param) : ResolutionY(param);

            // Inverse of ConvertTo: 1 at 96 dpi with both amounts 1 gives 96.
            return value * dpi * sourceUnit.Amount / targetUnit.Amount;
        }

        double ResolutionX(object param)
        {
            // Without an IResolution parameter, 96 dpi is assumed on both axes.
            if (param is IResolution)
                return ((IResolution)param).DpiX;
            return 96;
        }

        double ResolutionY(object param)
        {
            if (param is IResolution)
                return ((IResolution)param).DpiY;
            return 96;
        }
    }
}
