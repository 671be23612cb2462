namespace DorsaVel
{
    /// <summary>
    /// Something whose result depends on parameters of a catalog.
    /// </summary>
    public interface IParameterDependent
    {
    }
}
