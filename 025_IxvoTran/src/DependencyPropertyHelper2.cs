using System.Windows;

internal static class DependencyPropertyHelper2
{
    /// <summary>
    /// Reads the local values of multiple properties.
    /// </summary>
    /// <returns>A list of local values of the targeted properties.</returns>
    public static object[] GetLocalValues(
        this DependencyObject source,
        DependencyProperty[] properties)
    {
        // Slots line up with properties by index, so the result can be passed straight back to
        // SetLocalValues.
        var result = new object[properties.Length];
        for (int i = 0, n = properties.Length; i < n; i++)
        {
            // A property with no local value yields DependencyProperty.UnsetValue rather than
            // null.
            result[i] = source.ReadLocalValue(properties[i]);
        }
        return result;
    }

    /// <summary>
    /// Writes multiple property values.
    /// </summary>
    public static void SetLocalValues(
        this DependencyObject target,
        DependencyProperty[] properties,
        object[] values)
    {
        // Loops over properties, so values must be at least as long; extra values are ignored.
        for (int i = 0, n = properties.Length; i < n; i++)
        {
            target.SetValue(properties[i], values[i]);
        }
    }

    /// <summary>
    /// Copies multiple local property values, skipping data-bound ones.
    /// </summary>
    public static void CopyNonBindingValues(
        this DependencyObject source,
        DependencyObject target,
        DependencyProperty[] properties)
    {
        for (int i = 0, n = properties.Length; i < n; i++)
		{
            object value = source.ReadLocalValue(properties[i]);
            // A bound property's local value is its BindingExpression; such properties are skipped
            // and the target keeps its current value.
            if (value is System.Windows.Data.BindingExpression == false)
                target.SetValue(properties[i], value);
		}
    }

    /// <summary>
    /// Convenience method to copy a single property value.
    /// </summary>
    public static void CopyLocalValue(
        this DependencyObject source,
        DependencyObject target,
        DependencyProperty property)
    {
        target.SetValue(property, source.ReadLocalValue(property));
    }

    /// <summary>
    /// Detects whether a property holds its default value, without expression, coercion or animation.
    /// </summary>
    public static bool IsSetLocally(this DependencyObject reference, DependencyProperty property)
    {
        System.Windows.ValueSource propSource =
            DependencyPropertyHelper.GetValueSource(
            reference,
            property);

        // True only when the effective value comes from the property's default metadata and no
        // expression, coercion or animation applies.
        return propSource.IsExpression == false
            && propSource.IsCoerced == false
            && propSource.IsAnimated == false
            && propSource.BaseValueSource == BaseValueSource.Default;
    }
}
