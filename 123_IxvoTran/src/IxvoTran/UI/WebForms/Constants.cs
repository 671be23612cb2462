namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Names of the XML attributes and elements that XmlPersistContext and the controls' SaveToXml
    /// and LoadFromXml write and read.
    /// </summary>
    internal static class Constants
    {
        internal const string AttrVersion = "version";
        internal const string ObjElement = "Properties";
        internal const string SerializationType = "SerializationType";
        internal const string SerializedValue = "SerializedValue";
    }
}
