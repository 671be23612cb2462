namespace A;

/// <summary>
/// Internal enumeration with five members.
/// </summary>
internal enum YZV
{
    V,
    K,
    J,
    W,
    U
}
