namespace ValmeZo
{
    /// <summary>
    /// An image kept as its bytes.
    /// </summary>
    public interface IImageBytes
    {
    }
}
