/*
 * Lists six comparison kinds: equality, inequality and four orderings, valued 0 to 5.
 */
namespace A;

internal enum CriterionComparison
{
    Equal,
    NotEqual,
    Less,
    LessOrEqual,
    Greater,
    GreaterOrEqual
}
