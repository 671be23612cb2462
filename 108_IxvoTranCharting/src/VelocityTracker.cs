/*
 * Keeps a bounded window of recent movements, each a displacement paired with its elapsed time,
 * and turns them into one velocity vector. Callers feed AddSample, check CanCalculate, then call
 * ComputeVelocity; Reset empties the window.
 */
using IxvoTran.Charting;
using System;
using System.Collections.Generic;
using System.Linq;

class VelocityTracker
{
	private int smoothness;
	private static readonly double minMovePixels = 0.000001;
	private List<Pair<Vector, double>> vectors;

	public VelocityTracker()
		: this(5)
	{
	}

	public VelocityTracker(int smoothness)
	{
		this.smoothness = smoothness;
		vectors = new List<Pair<Vector, double>>();
	}

	public void Reset()
	{
		vectors.Clear();
	}

	public void AddSample(Vector vector, double dt)
	{
		if (!(dt > 0))
		{
			return;
		}

		// A near-zero move is not stored; its time is added to the last sample, or dropped when
		// there is none.
		if (Math.Abs(vector.Length) < minMovePixels)
		{
			if (vectors.Count > 0)
			{
				vectors[vectors.Count - 1].Second += dt;
			}
		}
		else
		{
			// The oldest sample goes first, so at most smoothness samples are kept.
			if (vectors.Count == smoothness)
			{
				vectors.RemoveAt(0);
			}
			vectors.Add(new Pair<Vector, double>(vector, dt));
		}
	}

	public Vector ComputeVelocity()
	{
		if (!CanCalculate)
		{
			return new Vector();
		}

		double sumOfTimes = vectors.Sum(ps => ps.Second);
		Vector result = new Vector();

		for (int i = 0; i < vectors.Count; ++i)
		{
			Pair<Vector, double> pair = vectors[i];
			Vector vector = pair.First;

			double factor =
				((vector.Length * (1.0 / vectors.Count)) *
				(i + 1) *
				pair.Second / sumOfTimes);

			// The sample's own time cancels with the line above, leaving
			// length*(i+1)/(count*sumOfTimes)*10000000, so later samples weigh more.
			factor /= pair.Second / 10000000.0;

			vector.Normalize();

			vector *= factor;

			// The weighted velocities are summed; the stored samples stay as they were.
			result = (i == 0) ? vector : result + vector;
		}

		return result;
	}

	public bool CanCalculate
	{
		get { return vectors.Count > 0; }
	}
}
