using IxvoTran.Diagramming;
using System.Windows;

namespace IxvoTran.Layout
{
using IxvoTran.Graphs;

/// <summary>
/// Describes parameters of a spring layout algorithm.
/// </summary>
[Access (AccessType.Public)]
internal class SpringLayoutInfo
{
	public SpringLayoutInfo ()
	{
		// Rect.Empty differs from default(Rect), which is a zero-size rectangle at the origin.
		layoutArea = Rect.Empty;
	}

	/// <summary>
	/// RepulsionFactor, RandomSeed, Randomize and LayoutMethod keep their field defaults.
	/// </summary>
	public SpringLayoutInfo (int iterationCount, double nodeDistance, bool minimizeCrossings, bool enableClusters)
	{
		_iterationCount = iterationCount;
		_nodeDistance = nodeDistance;
		_minimizeCrossings = minimizeCrossings;
		_enableClusters = enableClusters;
		layoutArea = Rect.Empty;
	}

	/// <summary>
	/// Gets or sets the number of iterations used to layout the graph.
	/// </summary>
	public int IterationCount
	{
		get { return _iterationCount; }
		set { _iterationCount = value; }
	}

	/// <summary>
	/// Gets or sets nominal distance between nodes.
	/// </summary>
	public double NodeDistance
	{
		get { return _nodeDistance; }
		set { _nodeDistance = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether to minimize edge crossings.
	/// </summary>
	public bool MinimizeCrossings
	{
		get { return _minimizeCrossings; }
		set { _minimizeCrossings = value; }
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether to place graph clusters in separate areas.
	/// </summary>
	public bool EnableClusters
	{
		get { return _enableClusters; }
		set { _enableClusters = value; }
	}

	/// <summary>
	/// Gets or sets a value that can be used to tweak the layout.
	/// Bigger values cause nodes to spread more.
	/// </summary>
	public double RepulsionFactor
	{
		get {	return _repulsionFactor; }
		set { _repulsionFactor = value; }
	}

	/// <summary>
	/// Gets or sets a seed value that is used by the random number generator.
	/// </summary>
	public int RandomSeed
	{
		get { return _randomSeed; }
		set { _randomSeed = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether to randomize node positions before arranging.
	/// </summary>
	public bool Randomize
	{
		get { return randomize; }
		set { randomize = value; }
	}

	public Rect LayoutArea
	{
		get { return layoutArea; }
		set { layoutArea = value; }
	}

	/// <summary>
	/// Defaults are 200 iterations, node distance 30, repulsion 150, seed 0, no randomizing and the
	/// Fruchterman-Reingold method.
	/// </summary>
	int _iterationCount = 200;
	double _nodeDistance = 30.0;
	bool _minimizeCrossings = false;
	bool _enableClusters = false;
	double _repulsionFactor = 150.0;
	int _randomSeed = 0;
	bool randomize = false;

	public SpringLayoutMethod LayoutMethod
	{
		get { return layoutMethod; }
		set { layoutMethod = value; }
	}

	Rect layoutArea;

	SpringLayoutMethod layoutMethod = SpringLayoutMethod.FruchtermanReingold;
}

[Access (AccessType.Internal)]
internal class SpringEdgeData
{
	/// <summary>
	/// Gets or sets the optimal length of an edge.
	/// </summary>
	public double Length
	{
		get { return _length; }
		set { _length = value; }
	}
	
	/// <summary>
	/// Gets or sets the number of times an edge crosses other edges in the graph.
	/// </summary>
	public int Crossings
	{
		get { return _crossings; }
		set { _crossings = value; }
	}

	/// <summary>
	/// An edge's optimal length defaults to 60, twice the default node distance of 30.
	/// </summary>
	double _length = 60.0;
	int _crossings = 0;
}

[Access(AccessType.Internal)]
internal class SpringVertexData
{
	public double EdgeDX
	{
		get { return _edgedx; }
		set { _edgedx = value; }
	}

	public double EdgeDY
	{
		get { return _edgedy; }
		set { _edgedy = value; }
	}

	public double RepulsionDX
	{
		get { return _repulsiondx; }
		set { _repulsiondx = value; }
	}

	public double RepulsionDY
	{
		get { return _repulsiondy; }
		set { _repulsiondy = value; }
	}

	public double DX
	{
		get { return _dx; }
		set { _dx = value; }
	}

	public double DY
	{
		get { return _dy; }
		set { _dy = value; }
	}

	public int Crossings
	{
		get { return _crossings; }
		set { _crossings = value; }
	}

	public int SlowDown
	{
		get { return slowDown; }
		set { slowDown = value; }
	}

	/// <summary>
	/// These fields have no property wrappers and are reachable only inside the assembly.
	/// </summary>
	internal bool frozen;

	internal Point originalPosition;

	#region Private

	double _edgedx = 0;
	double _edgedy = 0;
	double _repulsiondx = 0;
	double _repulsiondy = 0;
	double _dx = 0;
	double _dy = 0;
	int _crossings = 0;
	int slowDown = 0;

	#endregion
}

}
