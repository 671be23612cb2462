using ValmeZo;
using DorsaVel;

namespace BellaLin;

/// <summary>
/// Represents the Analysis' grid view.
/// </summary>
public interface IAnalysisGridView : IGridView
{
    /// <summary>
    /// Returns the associated panel.
    /// </summary>
    DataPanel Panel { get; }
}
