/*
 * Binding converter that turns a LinkLabel into a Thickness sized from one millimeter in its
 * link's measure unit; any other input is returned unchanged.
 */
using System;

using Windows.UI.Xaml.Data;
using Windows.UI.Xaml;

namespace IxvoTran.Diagramming;

public class MillimeterConverter : IValueConverter
{
    public Object Convert(Object value, Type targetType, Object parameter, String l)
    {
        var lp = value as LinkLabel;
        // Both checks are needed: a label without a link, or a different target type, falls
        // through to the pass-through.
        if (targetType == typeof(Windows.UI.Xaml.Thickness) && lp?.Link != null)
        {
            MeasureUnit unit = lp.Link.MeasureUnit;
            return new Windows.UI.Xaml.Thickness(MeasureUnit.Millimeter.Convert(1, unit));
        }

        return value;
    }

    public Object ConvertBack(Object value, Type targetType, Object parameter, String l)
    {
        throw new NotImplementedException();
    }
}
