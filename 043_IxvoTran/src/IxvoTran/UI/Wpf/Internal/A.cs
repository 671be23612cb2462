/*
 * Defines three internal enums: a two-value mode, a combinable flag set, and a four-value state.
 */
namespace IxvoTran.UI.Wpf.Internal
{
    internal enum PrimaryMode
    {
        First = 0,
        Second = 1,
    }

    [System.Flags]
    internal enum OptionFlags
    {
        First = 1,
        Second = 2,
        Third = 4,
        /// <summary>
        /// All evaluates to 15, so it also sets bit 8, which no named member covers.
        /// </summary>
        All = 8 | First | Second | Third,
        None = 0,
    }

    internal enum StateKind
    {
        First = 0,
        Second = 1,
        Third = 2,
        Fourth = 3
    }
}
