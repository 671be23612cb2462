namespace DorsaVel
{
    /// <summary>
    /// The licence the application runs under.
    /// </summary>
    public class Licence
    {
    }
}
