namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Texts of the color palettes. The init functions are arguments of the palettes' client
    /// scripts, which are absent: they name none.
    /// </summary>
    internal static class Resources
    {
        internal const string NoScriptManagerError = "A ScriptManager control must exist on the current page.";
        internal const string RgbInitFunction = "null";
        internal const string BrightnessInitFunction = "null";
    }
}
