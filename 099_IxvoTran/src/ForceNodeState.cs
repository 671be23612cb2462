/*
 * Extends ForceNode with Z-axis parts (edge pull, repulsion push and their sum), which
 * SpringLayout3D resets and refills every iteration.
 */
using IxvoTran.Layout.Layout3D;

internal class ForceNodeState : ForceNode
{
	double edgeDZ;
	double repulsionDZ;
	double dZ;

	public double EdgeDZ
	{
		get { return edgeDZ; }
		set { edgeDZ = value; }
	}

	public double RepulsionDZ
	{
		get { return repulsionDZ; }
		set { repulsionDZ = value; }
	}

	public double DZ
	{
		get { return dZ; }
		set { dZ = value; }
	}
}
