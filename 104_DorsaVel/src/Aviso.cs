namespace DorsaVel
{
    /// <summary>
    /// A warning shown beside a node.
    /// </summary>
    public class Aviso
    {
    }
}
