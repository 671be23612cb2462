/*
 * Extension methods that store a per-vertex flag as a trait entry and treat an edge as real when
 * it starts at a range vertex rather than a single cell.
 */
using IxvoTran.Graphs;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
	static class DependencyAugmentations
	{
		public static bool IsRealDependency(this Vertex vertex)
		{
			return vertex.Traits.ContainsKey(VertexTrait.Name);
		}

		public static void SetVertexIsRealDependency(this Vertex vertex, bool enabled)
		{
			// Only the key's presence is read, so disabling removes the entry instead of storing
			// false.
			if (enabled)
				vertex.Traits[VertexTrait.Name] = true;
			else
				vertex.Traits.Remove(VertexTrait.Name);
		}

		public static bool IsRealDependency(this Edge edge)
		{
			return !((CellRef)edge.Origin.Data).IsPoint;
		}
	}
}
