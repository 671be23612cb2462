using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// A sheet of a report.
    /// </summary>
    public interface ISheet
    {
        IReport Report { get; }
        string Guid { get; }
        List<DataPanel> Paneles { get; }
    }
}
