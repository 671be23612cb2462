#nullable enable
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming;

/// <summary>
/// Supports linking tree views.
/// </summary>
/// <remarks>
/// See <see cref="LinkNodesBehavior" />
/// </remarks>
public class LinkTreeViewsBehavior : LinkNodesBehavior
{
#region BehaviorBase Child

    /// <summary>Initializes a new instance of the <see cref="LinkTreeViewsBehavior"/>
    /// class with the specified diagram.</summary>
    /// <param name="diagram">The Diagram for which to function.</param>
    protected internal LinkTreeViewsBehavior(Diagram diagram)
        : base(diagram)
    {
    }
#endregion BehaviorBase Child
#region LinkNodesBehavior

    /// <summary>Creates a new node that can host tree views.</summary>
    protected internal override DiagramNode CreateNode() =>
        new TreeViewNode(Diagram);
#endregion LinkNodesBehavior
}
