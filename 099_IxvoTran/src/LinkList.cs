/*
 * Records a path as nodes and links in two typed collections, plus one ordered list that
 * interleaves them in the order they were added. A path starts with AddNode, and each AddLink then
 * appends a link and the node it reaches. IsRotationOf compares two such ordered lists while
 * allowing either one to start at a different point. GraphCollection holds a list of Graph2 paths.
 */
using System;
using System.Collections;

class Graph2
{
	private LayoutNodeCollection nderivative;
	private LayoutLinkCollection lderivative;
	private ArrayList ncomponents;

	public Graph2()
	{
		nderivative = new LayoutNodeCollection();
		lderivative = new LayoutLinkCollection();
		ncomponents = new ArrayList();
	}

	public Graph2(Graph2 p)
	{
		// ncomponents is a shallow ArrayList copy, so both paths share the same node and link
		// objects but get separate lists.
		nderivative = p.nderivative.Clone() as LayoutNodeCollection;
		lderivative = p.lderivative.Clone() as LayoutLinkCollection;
		ncomponents = p.ncomponents.Clone() as ArrayList;
	}

	public bool ContainsNode(ILayoutNode elem)
	{
		foreach(ILayoutNode deriv in nderivative)
			if (deriv.Equals(elem))
				return true;
		return false;	
	}

	public bool ContainsLink(ILayoutLink elem)
	{
		foreach(ILayoutLink deriv in lderivative)
			if (deriv.Equals(elem))
				return true;
		return false;	
	}

	// Checks whether the current path contains the same items as the
	// specified path, accounting for rotation.

	public bool IsRotationOf(Graph2 check)
	{
		// The copy is rotated in place below, so check's own list stays unchanged.
		ArrayList cycle = check.ncomponents.Clone() as ArrayList;

		if (cycle.Count != ncomponents.Count)	return false;
		int count = cycle.Count;

		// Each pass tries one rotation. For example, [n1,l1,n2] is tried as is, then as
		// [l1,n2,n1], then as [n2,n1,l1]. Two empty paths skip the loop and return false.
		for (int i = 0; i < count; i++)
		{
			if (MatchCycle(cycle))
				return true;
			else 
			{
				object first = cycle[0];
				cycle.RemoveAt(0);
				cycle.Add(first);
			}
		}
	
		return false;
	}

	// Checks whether the current path contains the same items as the
	// specified path

	private bool MatchCycle(ArrayList cycle)
	{	
		int length = 0;

		while (length < cycle.Count)
		{
			// A node and a link are never matched, even if their Equals would accept each other.
			if (cycle[length].GetType() != ncomponents[length].GetType()) 
				return false;

			if (!cycle[length].Equals(ncomponents[length])) 
				return false;

			length++;
		}

		return true;
	}

	public LayoutNodeCollection Nodes
	{
		get { return nderivative; }
	}

	public LayoutLinkCollection Links
	{
		get { return lderivative; }
	}

	public ArrayList Items
	{
		get { return ncomponents; }
	}

	public int Length
	{
		// Counts links only, so a path with three nodes and two links has Length 2.
		get { return lderivative.Count; }
	}
	
	public float TotalWeight(bool nodes, bool links)
	{
		float total = 0;

		if (nodes)
			foreach (ILayoutNode node in nderivative) 
				total += node.Weight;

		if(links)
			foreach (ILayoutLink link in lderivative)
				total += link.Weight;

		return total;
	}

	/// <summary>
	/// Adding the link before its target keeps ncomponents alternating node, link, node.
	/// </summary>
	internal void AddLink(ILayoutLink link, ILayoutNode targetnode)
	{
		lderivative.AddLink(link);
		ncomponents.Add(link);

		nderivative.AddNode(targetnode);
		ncomponents.Add(targetnode);	
	}

	internal void AddNode(ILayoutNode node)
	{
		nderivative.AddNode(node);
		ncomponents.Add(node);	
	}
}

class GraphCollection : System.Collections.CollectionBase
{
	public GraphCollection()
	{
	}

	public void AddGraph(Graph2 path)
	{
		List.Add(path);
	}

	public void AddGraphs(System.Collections.ICollection range)
	{
		// InnerList.AddRange skips CollectionBase's OnInsert and OnValidate hooks.
		InnerList.AddRange(range);
	}

	public void InsertGraph(int index, Graph2 path)
	{
		List.Insert(index, path);
	}

	public Graph2 GetGraph(int index)
	{
		// Only an index past the end returns null. A negative index still reaches List, which
		// throws.
		if (index >= Count) 
			return null;
		
		return (Graph2)List[index];
	}

	public void RemoveGraph(Graph2 path)
	{
		List.Remove(path);
	}

	public void ClearGraphs()
	{
		List.Clear();
	}

	public Graph2 this[int index]
	{
		get { return (Graph2)List[index]; }
		set { List[index] = value; }
	}

	public bool ContainsGraph(Graph2 path)
	{
		return List.Contains(path);
	}
}
