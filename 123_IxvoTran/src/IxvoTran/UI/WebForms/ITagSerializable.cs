namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// A control whose items' tags are saved and loaded through its SerializeTag and
    /// DeserializeTag events (see XmlPersistContext.WriteSerializedTag and ReadSerializedTag).
    /// </summary>
    internal interface ITagSerializable
    {
        void OnSerializeTag(SerializeTagEventArgs e);

        void OnDeserializeTag(SerializeTagEventArgs e);
    }
}
