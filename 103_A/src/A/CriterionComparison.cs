namespace A;

/// <summary>
/// Internal enumeration with six members.
/// </summary>
internal enum CriterionComparison
{
    V,
    K,
    J,
    W,
    U,
    O
}
