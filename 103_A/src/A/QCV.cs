namespace A;

/// <summary>
/// Internal enumeration with three members.
/// </summary>
internal enum QCV
{
    V,
    K,
    J
}
