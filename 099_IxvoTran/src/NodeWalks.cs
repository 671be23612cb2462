using System.Collections.Generic;

/// <summary>
/// The walks that pass through one node while GraphCycles.FindCycleWithin grows them: those of
/// the present length (Current) and those of the next one (Next); the two are swapped each round.
/// </summary>
/// <remarks>Written from its caller GraphCycles (Diagram.Shortest.cs); stands in no other part.</remarks>
internal class NodeWalks
{
	public Dictionary<Graph2, Graph2> Current = new Dictionary<Graph2, Graph2>();

	public Dictionary<Graph2, Graph2> Next = new Dictionary<Graph2, Graph2>();
}
