namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Messages of the Calendar, looked up by name: GetString hands back the message it is given.
    /// </summary>
    internal static class Strings
    {
        internal const string ErrorNoScriptManager = "A ScriptManager control must exist on the current page.";
        internal const string ErrorBadCalendar = "The Calendar element is missing from the XML document.";

        internal static string GetString(string name)
        {
            return name;
        }
    }
}
