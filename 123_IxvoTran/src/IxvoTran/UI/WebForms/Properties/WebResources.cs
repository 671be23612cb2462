namespace IxvoTran.UI.WebForms.Properties
{
    /// <summary>
    /// Texts that stand in for data at design time.
    /// </summary>
    internal static class WebResources
    {
        internal const string Location = "Databound";
    }
}
