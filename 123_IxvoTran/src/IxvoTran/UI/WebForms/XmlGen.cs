namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Names of the XML elements that the controls' SaveToXml and LoadFromXml share.
    /// </summary>
    internal static class XmlGen
    {
        internal const string ITEMS = "Items";
        internal const string PROPERTIES = "Properties";
        internal const string WIDTH = "Width";
        internal const string HEIGHT = "Height";
        internal const string CSS_CLASS = "CssClass";
    }
}
