namespace ValmeZo
{
    /// <summary>
    /// A version of the applications that can be installed.
    /// </summary>
    public class UpdateInfo
    {
    }
}
