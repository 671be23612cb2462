namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Texts of the PasswordBox.
    /// </summary>
    internal static class GloballyManagedResources
    {
        internal const string ScriptManagerNotFound = "A ScriptManager control must exist on the current page.";
    }
}
