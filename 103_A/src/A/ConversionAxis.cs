namespace A;

/// <summary>
/// Internal enumeration with two members that selects the IMeasureConverter conversion mode.
/// </summary>
internal enum ConversionAxis
{
    V,
    K
}
