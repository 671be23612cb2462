/*
 * Converts amounts between measure units when the target is of type BGZ.O, using a dots-per-inch
 * value taken from the context. An IGZ context supplies the DPI, and any other context falls back
 * to 96. ConvertTo and ConvertFrom are inverses for the same DPI and units, and both throw for a
 * target whose type is not BGZ.O.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;

namespace A
{
    internal class DeviceUnitConverter : SGZ
    {
        public DeviceUnitConverter()
        {
        }

        public bool CanConvertTo(MeasureUnit source, MeasureUnit target)
        {
            return target.Type == BGZ.O;
        }

        public double ConvertTo(MeasureUnit source, MeasureUnit target, double value, JGZ orientation, object context)
        {
            if (target.Type != BGZ.O)
                throw new InvalidOperationException(ERZ.U(43154));

            // Horizontal reads the X DPI, and every other orientation reads the Y DPI.
            double dpi = orientation == JGZ.Horizontal ? GetDpiX(context) : GetDpiY(context);

            // Example: source.Amount 1, DPI 96, value 192 and target.Amount 2 give 1 / 96 * 192 =
            // 2, then 2 / 2 = 1. A zero DPI or target amount yields infinity or NaN rather than an
            // exception.
            double result = source.Amount / dpi * value;
            return result / target.Amount;
        }

        public bool CanConvertFrom(MeasureUnit source, MeasureUnit target)
        {
            return target.Type == BGZ.O;
        }

        public double ConvertFrom(MeasureUnit source, MeasureUnit target, double value, JGZ orientation, object context)
        {
            if (target.Type != BGZ.O)
                throw new InvalidOperationException(ERZ.U(43154));

            double dpi = orientation == JGZ.Horizontal ? GetDpiX(context) : GetDpiY(context);

            // This is the reverse of ConvertTo: value times DPI times target.Amount, divided by
            // source.Amount.
            double result = value * dpi * target.Amount;
            // Reversing the example above: value 1 with DPI 96 and target.Amount 2 gives 192, and
            // dividing by source.Amount 1 gives 192.
            return result / source.Amount;
        }

        private double GetDpiX(object context)
        {
            if (context is IGZ)
                return ((IGZ)context).DpiX;
            return 96;
        }

        private double GetDpiY(object context)
        {
            if (context is IGZ)
                return ((IGZ)context).DpiY;
            return 96;
        }
    }
}
