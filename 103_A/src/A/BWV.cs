namespace A;

/// <summary>
/// Internal enumeration with six members.
/// </summary>
internal enum BWV
{
    V,
    K,
    J,
    W,
    U,
    O
}
