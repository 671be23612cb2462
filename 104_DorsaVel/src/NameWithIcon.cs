namespace DorsaVel
{
    /// <summary>
    /// A name shown with its icon.
    /// </summary>
    public class NameWithIcon
    {
    }
}
