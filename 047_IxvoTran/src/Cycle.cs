using System;
using System.Collections;

/// <summary>
/// This class represents a cycle in a graph.
/// </summary>
internal class Cycle
{
#region Members
#region Methods
	/// <summary>
	/// Initializes a new instance of the <see cref="Cycle"/> class.
	/// </summary>
	public Cycle()
	{
		Nodes = new NodeCollection();
		Links = new EdgeCollection2();
		Sequence = new ArrayList();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Cycle"/> class from a given object.
	/// </summary>
	/// <param name="cycle">The given cycle.</param>
	public Cycle(Cycle cycle)
	{
		// Clones the collections so that appending to the copy does not change the source cycle.
		Nodes = (cycle.Nodes.Clone() as NodeCollection);
		Links = (cycle.Links.Clone() as EdgeCollection2);
		Sequence = (cycle.Sequence.Clone() as ArrayList);
	}

	/// <summary>
	/// Checks whether the cycle contains a given node.
	/// </summary>
	/// <param name="node">The given node.</param>
	/// <returns>True, if the node is in the cycle; otherwise, false.</returns>
	public bool ContainsNode(ITreeMapNode node)
	{
		foreach (ITreeMapNode currentNode in Nodes)
		{
			if (currentNode.Equals(node))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks whether the cycle contains a given edge.
	/// </summary>
	/// <param name="edge">The given edge.</param>
	/// <returns>True, if the edge is in the cycle; otherwise, false.</returns>
	public bool ContainsLink(IConnectorLink edge)
	{
		foreach (IConnectorLink currentEdge in Links)
		{
			if (currentEdge.Equals(edge))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks whether the current cycle equals the given one.
	/// To equal, they must have the same nodes and edges and in the same order.
	/// </summary>
	/// <param name="cycleInQuestion">The cycle in question.</param>
	/// <returns>True, if the cycles are equal; otherwise, false.</returns>
	public bool IsRotationOf(Cycle cycleInQuestion)
	{
		// Works on a copy so rotating it leaves the other cycle's Sequence untouched. Sequences of
		// different length can never be rotations, so they fail before any rotation is tried.
		ArrayList cycle = cycleInQuestion.Sequence.Clone() as ArrayList;
		if (cycle.Count != this.Sequence.Count)
		{
			return false;
		}

		var length = cycle.Count;

		// Each pass rotates left by one, so after Count passes every starting point has been tried
		// once; for a sequence [A, e1, B, e2], the passes compare from A, e1, B and then e2.
		for (var i = 0; i < length; i++)
		{
			if (RotatedCycleComparer(cycle))
			{
				return true;
			}

			var firstElem = cycle[0] as object;
			cycle.RemoveAt(0);
			cycle.Add(firstElem);
		}

		return false;
	}

	/// <summary>
	/// Checks whether two rotated cycles are equal.
	/// </summary>
	/// <param name="cycle">The given cycle.</param>
	/// <returns>True, if the cycles are equal; otherwise, false.</returns>
	private bool RotatedCycleComparer(ArrayList cycle)
	{
		for (var i = 0; i < cycle.Count; i++)
		{
			// A node and a link at the same position never match, so a rotation by an odd number
			// of steps cannot succeed when nodes and links alternate.
			if (cycle[i].GetType() != Sequence[i].GetType())
			{
				return false;
			}

			if (!cycle[i].Equals(Sequence[i]))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// The link is added before its target node, so Sequence keeps links and nodes alternating in
	/// walk order.
	/// </summary>
	internal void AddPair(IConnectorLink edge, ITreeMapNode targetNode)
	{
		Links.Append(edge);
		Sequence.Add(edge);

		Nodes.Append(targetNode);
		Sequence.Add(targetNode);
	}

	/// <summary>
	/// Adding a node on its own usually starts the cycle; it does not add to LinkCount.
	/// </summary>
	internal void AddNode(ITreeMapNode sourceNode)
	{
		Nodes.Append(sourceNode);
		Sequence.Add(sourceNode);
	}
#endregion

#region Properties
	/// <summary>
	/// Gets the nodes in the cycle.
	/// </summary>
	/// <value>The nodes.</value>
	public NodeCollection Nodes { get; private set; }

	/// <summary>
	/// Gets the edges in the cycle.
	/// </summary>
	/// <value>The edges.</value>
	public EdgeCollection2 Links { get; private set; }

	/// <summary>
	/// Gets the collection of nodes and edges in the cycle, ordered by their occurrence.
	/// </summary>
	/// <value>
	/// The node and edge collection.
	/// </value>
	public ArrayList Sequence { get; private set; }

	/// <summary>
	/// Gets the number of edges in the cycle.
	/// </summary>
	/// <value>The length.</value>
	public int LinkCount => Links.Count;

	/// <summary>
	/// Gets the score of the cycle - the sum of the weights of its elements.
	/// </summary>
	/// <param name="getNodeWeight">if true takes the node weight in account.</param>
	/// <param name="getLinkWeight">if true takes the edge weight in account.</param>
	/// <returns>the score of the cycle.</returns>
	public double TotalWeight(bool getNodeWeight, bool getLinkWeight)
	{
		double score = 0.0;

		//get the score of the nodes
		if (getNodeWeight)
		{
			foreach (ITreeMapNode node in Nodes)
			{
				// Nodes are summed by their weight field and links through IAnnotatedElement; with
				// both flags false the score is 0.
				score += node.weight;
			}
		}

		//get the score of the edges
		if (getLinkWeight)
		{
			foreach (IConnectorLink edge in Links)
			{
				score += ((IAnnotatedElement)edge).weight;
			}
		}

		return score;
	}
#endregion
#endregion
}
