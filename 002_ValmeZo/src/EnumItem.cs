namespace ValmeZo
{
    /// <summary>
    /// An enum value with its display text.
    /// </summary>
    public class EnumItem<T>
    {
    }
}
