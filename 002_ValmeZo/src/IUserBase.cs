namespace ValmeZo
{
    /// <summary>
    /// A user or a group of users of a site.
    /// </summary>
    public interface IUserBase
    {
    }
}
