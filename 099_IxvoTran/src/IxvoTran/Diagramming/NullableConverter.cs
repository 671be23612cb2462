/*
 * Gives the generic nullable-struct converter its ConvertBack, which throws, so bindings using it
 * convert one way only; NullableThicknessConverter fixes the type to Thickness.
 */
using System;
using Windows.UI.Xaml.Data;

namespace IxvoTran.Diagramming;

internal partial class NullableConverter<T> : IValueConverter where T : struct
{
    public Object ConvertBack(Object value, Type targetType, Object parameter, String language)
    {
        throw new NotImplementedException();
    }
}

/// <summary>
/// Implementation that supports Nullable<Thickness> implementation.
/// </summary>
internal class NullableThicknessConverter : NullableConverter<Windows.UI.Xaml.Thickness> { }
