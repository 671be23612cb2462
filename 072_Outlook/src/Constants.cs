/// <summary>
/// Fixed values of the Outlook connection.
/// </summary>
internal static class Constants
{
    /// <summary>
    /// The namespace type that Application.GetNamespace takes (MAPI, Outlook's only one).
    /// </summary>
    public const string OutlookNameSpace = "MAPI";
}
