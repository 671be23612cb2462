namespace ValmeZo
{
    /// <summary>
    /// A role allowed to perform a cml component's actions (ICmlHeader.Auth).
    /// </summary>
    public class Authorization
    {
    }
}
