using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// Something whose result depends on parameters of a catalog: it keeps the values given to
    /// them.
    /// </summary>
    public interface IParameterDependent
    {
        IEnumerable<Parameter> Parameters { get; set; }
    }
}
