namespace A;

/// <summary>
/// Internal enumeration with five members.
/// </summary>
internal enum ANV
{
    V,
    K,
    J,
    W,
    U
}
