namespace ValmeZo
{
    /// <summary>
    /// A user or a group of users, by name.
    /// </summary>
    public interface IUserBase
    {
        string Name { get; set; }
    }
}
