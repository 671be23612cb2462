using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

/// <summary>
/// Holds options for the spring layout algorithm.
/// </summary>
internal class SpringLayoutOptions
{
	/// <summary>
	/// When set, a move that would leave the bounds keeps the node where it was instead of clamping
	/// it.
	/// </summary>
	private bool keepInBounds;
	/// <summary>
	/// Zero keeps the time-based seed, so runs are repeatable only with a nonzero seed.
	/// </summary>
	private int randomSeed;
	private bool shuffleNodes;
	/// <summary>
	/// An empty boundary means no clamping; the force-directed method then sizes its own area from
	/// the nodes.
	/// </summary>
	private Rect boundary;
	private int iterations = 200;
	private double idealLength = 30;
	private bool reduceCrossings = true;
	/// <summary>
	/// Used only by the plain spring method, as the numerator of an inverse-square push.
	/// </summary>
	private double repulsionStrength = 150.0;
	private SpringLayoutMethod method = SpringLayoutMethod.FruchtermanReingold;

	/// <summary>
	/// Initializes a new instance of the SpringLayoutOptions class.
	/// </summary>
	public SpringLayoutOptions()
	{
		// Empty here is what the layout tests to decide whether a boundary was given.
		boundary = IxvoTran.Empty.Rect;
	}

	/// <summary>
	/// Initializes a new instance of the SpringLayoutOptions class.
	/// </summary>
	public SpringLayoutOptions(int iterations, double idealLength, bool reduceCrossings, bool keepInBounds)
	{
		// This overload leaves the seed, shuffle, repulsion and method at their defaults.
		this.iterations = iterations;
		this.idealLength = idealLength;
		this.reduceCrossings = reduceCrossings;
		this.keepInBounds = keepInBounds;
		boundary = IxvoTran.Empty.Rect;
	}

	/// <summary>
	/// Gets or sets the number of iterations to perform.
	/// </summary>
	public int Iterations { get => iterations; set => iterations = value; }

	/// <summary>
	/// Gets or sets the preferred distance between linked nodes.
	/// </summary>
	public double IdealLength { get => idealLength; set => idealLength = value; }

	/// <summary>
	/// Gets or sets a value indicating whether to try reducing link crossings.
	/// </summary>
	public bool ReduceCrossings { get => reduceCrossings; set => this.reduceCrossings = value; }

	/// <summary>
	/// Gets or sets a value indicating whether nodes are kept inside the layout bounds.
	/// </summary>
	public bool KeepInBounds { get => keepInBounds; set => keepInBounds = value; }
	public double RepulsionStrength { get => repulsionStrength; set => repulsionStrength = value; }
	public int RandomSeed { get => randomSeed; set => randomSeed = value; }
	public bool ShuffleNodes { get => shuffleNodes; set => shuffleNodes = value; }
	public Rect Boundary { get => boundary; set => boundary = value; }
	public SpringLayoutMethod Method { get => method; set => method = value; }
}
