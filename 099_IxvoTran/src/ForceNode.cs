/*
 * Plain holder of per-node mutable state: edge and repulsion X/Y components, a combined DX/DY
 * pair, two integer counters, a pinned flag and a position. Nothing here computes or checks
 * values, so callers own every update.
 */
using System.Drawing;

internal class ForceNode
{
	private double edgeDX;
	private double edgeDY;
	private double repulsionDX;
	private double repulsionDY;
	private double dx;
	private double dy;
	private int crossings;
	private int slowDown;
	internal bool Pinned;
	/// <summary>
	/// As a field, Position.X and Position.Y can be assigned in place, which a property returning
	/// the PointF struct would not allow.
	/// </summary>
	internal PointF Position;
	
	public double EdgeDX
	{
		get { return edgeDX; }
		set { edgeDX = value; }
	}
	
	public double EdgeDY
	{
		get { return edgeDY; }
		set { edgeDY = value; }
	}
	
	public double RepulsionDX
	{
		get { return repulsionDX; }
		set { repulsionDX = value; }
	}
	
	public double RepulsionDY
	{
		get { return repulsionDY; }
		set { repulsionDY = value; }
	}
	
	public double DX
	{
		get { return dx; }
		set { dx = value; }
	}
	
	public double DY
	{
		get { return dy; }
		set { dy = value; }
	}
	
	public int Crossings
	{
		get { return crossings; }
		set { crossings = value; }
	}
	
	public int SlowDown
	{
		get { return slowDown; }
		set { slowDown = value; }
	}
}
