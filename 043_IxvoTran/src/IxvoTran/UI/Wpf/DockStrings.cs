namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Texts that the docking controls show.
    /// </summary>
    internal static class DockStrings
    {
        /// <summary>
        /// The notice an unlicensed <see cref="DockControl"/> draws over its items.
        /// </summary>
        internal static string EvalVersionText
        {
            get { return "IxvoTran.UI.Wpf evaluation version"; }
        }
    }
}
