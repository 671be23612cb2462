using System.Windows;

using IxvoTran.Diagramming.Wpf;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
  /// <summary>
  /// Specifies the parameters for the OrthogonalLayout algorithm.
  /// </summary>
  [Access(AccessType.Public)]
  internal class OrthogonalLayoutInfo
  {
    /// <summary>
    /// Initializes and instance of the class.
    /// </summary>
    public OrthogonalLayoutInfo()
    {
      // Defaults: 5-pixel margins, angular links, refinement on, 55-pixel lanes no smaller than
      // 35, bend minimisation on.
      margins = new System.Windows.Size(5, 5);
      directed = false;
      refine = true;
      padding = 55;
      minLaneSize = 35;
      minimizeLinkBends = true;
    }

    System.Windows.Size margins;
    /// <summary>
    /// Horizontal and vertical space around the diagram that remain
    /// unoccupied by diagram elements.
    /// </summary>
    public System.Windows.Size Margins
    {
      get { return margins; }
      set { margins = value; }
    }

    bool directed;
    /// <summary>
    /// Sets a value indicating whether to use directed (round) links or
    /// non-directed (angular) links.
    /// </summary>
    public bool Directed
    {
      get { return directed; }
      set { directed = value; }
    }

    bool refine;
    /// <summary>
    /// Specifies whether the algorithm should refine the initial layout by applying a 
    /// series of compacting and optimization rules.
    /// </summary>
    public bool Refine
    {
      get { return refine; }
      set { refine = value; }
    }

    double padding;
    /// <summary>
    /// Defines the initial size of the lanes that the algorithm introduces between 
    /// the nodes.
    /// </summary>
    /// <remarks>
    /// The top-right lanes are one step farther from the diagram area.
    /// <para/>
    /// Increase this property if more link bends are desired.
    /// </remarks>
    public double Padding
    {
      get { return padding; }
      set { padding = value; }
    }

    double minLaneSize;
    /// <summary>
    /// Gets or sets the minimum size of a lane in pixels.
    /// </summary>
    public double MinLaneSize
    {
      get { return minLaneSize; }
      set { minLaneSize = value; }
    }

    bool minimizeLinkBends;
    /// <summary>
    /// Specifies whether to minimize the number of link bends when calculating the link routes.
    /// </summary>
    /// <remarks>
    /// The algorithm work faster if this property is set to false.
    /// </remarks>
    public bool MinimizeLinkBends
    {
      get { return minimizeLinkBends; }
      set { minimizeLinkBends = value; }
    }
  }
}
