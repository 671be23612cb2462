#nullable enable
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming;

/// <summary>
/// Supports linking tables.
/// </summary>
/// <remarks>
/// See <see cref="LinkNodesBehavior" />
/// </remarks>
public class LinkTablesBehavior : LinkNodesBehavior
{
#region BehaviorBase Child

    /// <summary>Initializes a new instance of the <see cref="LinkTablesBehavior"/>
    /// class with the specified diagram.</summary>
    /// <param name="diagram">The Diagram for which to function.</param>
    protected internal LinkTablesBehavior(Diagram diagram)
        : base(diagram)
    {
    }
#endregion BehaviorBase Child
#region LinkNodesBehavior

    /// <summary>Creates a new table node.</summary>
    protected internal override DiagramNode CreateNode() =>
        new TableNode(Diagram);
#endregion LinkNodesBehavior
}
