namespace Sydadex.Sql
{
    public enum SerializationModes
    {
        Default,
        SimpleValue,
        Light,
        Batch
    }
}
