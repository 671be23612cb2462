namespace ValmeZo
{
    /// <summary>
    /// The files a user opened lately.
    /// </summary>
    public interface IRecentFileCollection
    {
    }
}
