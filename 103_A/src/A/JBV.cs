namespace A;

/// <summary>
/// Internal enumeration with three members.
/// </summary>
internal enum JBV
{
    V,
    K,
    J
}
