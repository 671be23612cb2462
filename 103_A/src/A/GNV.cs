namespace A;

/// <summary>
/// Internal enumeration with three members.
/// </summary>
internal enum GNV
{
    V,
    K,
    J
}
