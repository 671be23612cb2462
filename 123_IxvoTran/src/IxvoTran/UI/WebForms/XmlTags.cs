namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Names of the XML elements and attributes of a saved TextBox.
    /// </summary>
    internal static class XmlTags
    {
        internal const string Root = "TextBox";
        internal const string Format = "format";
        internal const string TextBox = "Properties";
        internal const string Theme = "Theme";
        internal const string Width = "Width";
        internal const string Height = "Height";
        internal const string CssClass = "CssClass";
        internal const string AutoPostBack = "AutoPostBack";
        internal const string AllowEmptyInput = "AllowEmptyInput";
        internal const string DataValueField = "DataValueField";
        internal const string Label = "Label";
        internal const string LabelPosition = "LabelPosition";
        internal const string SubmitOnEnter = "SubmitOnEnter";
        internal const string TextAlignment = "TextAlignment";
        internal const string EmptyText = "EmptyText";
        internal const string MaxLength = "MaxLength";
        internal const string Rows = "Rows";
        internal const string Value = "Value";
    }
}
