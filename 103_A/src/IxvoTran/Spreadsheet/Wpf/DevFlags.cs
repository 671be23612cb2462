using System.ComponentModel;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Development flags; not supported
    /// or guaranteed to exist.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class DevFlags
    {
        /// <summary>
        /// Enables spilled arrays.
        /// </summary>
        public static bool EnableSpilledArrays = true;
    }
}
