namespace DorsaVel
{
    /// <summary>
    /// The shared behaviour of the suite's grid views (menus, copy, search).
    /// </summary>
    public class GridViewHelperBase
    {
    }
}
