using Microsoft.Maui.Graphics;

/// <summary>
/// Stores runtime info for spring relaxation.
/// </summary>
internal class SpringNodeState
{
	// Spring and repulsion forces are used for spring relaxation.
	private double springForceX;
	/// <summary>
	/// Force fields are zeroed at the start of each plain spring iteration and summed again, so
	/// they never carry over.
	/// </summary>
	private double springForceY;
	private double repulsionForceX;
	private double repulsionForceY;

	// Velocity properties are used for spring relaxation.
	private double velocityX;
	/// <summary>
	/// Velocity is reset every iteration, so it is one step's displacement, not a running momentum.
	/// </summary>
	private double velocityY;

	// this value is the number of link crossings the node takes part in.
	private int crossings;

	// Cooldown counts down on each iteration. Used to avoid oscillations.
	private int cooldown;

	// this value specifies whether the node keeps a fixed position.
	internal bool pinned;

	// this is the position at which the node is kept.
	internal Point pinnedPosition;

	/// <summary>
	/// The horizontal component of the spring force acting on the node.
	/// </summary>
	public double SpringForceX { get => springForceX; set => springForceX = value; }

	/// <summary>
	/// The vertical component of the spring force acting on the node.
	/// </summary>
	public double SpringForceY { get => springForceY; set => springForceY = value; }

	/// <summary>
	/// The horizontal component of the node's repulsion.
	/// </summary>
	public double RepulsionForceX { get => repulsionForceX; set => repulsionForceX = value; }

	/// <summary>
	/// The vertical component of the node's repulsion.
	/// </summary>
	public double RepulsionForceY { get => repulsionForceY; set => repulsionForceY = value; }

	/// <summary>
	/// The horizontal component of the node's displacement.
	/// </summary>
	public double VelocityX { get => velocityX; set => velocityX = value; }

	/// <summary>
	/// The vertical component of the node's displacement.
	/// </summary>
	public double VelocityY { get => velocityY; set => velocityY = value; }

	/// <summary>
	/// Gets the number of link crossings of the node.
	/// </summary>
	public int Crossings { get => crossings; set => crossings = value; }

	/// <summary>
	/// Gets the node's cool down counter.
	/// </summary>
	public int Cooldown { get => cooldown; set => cooldown = value; }
}
