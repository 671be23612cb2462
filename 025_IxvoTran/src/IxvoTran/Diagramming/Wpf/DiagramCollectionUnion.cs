using System;

#nullable enable

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Static class containing helper methods for diagram collections.
	/// </summary>
	internal static class DiagramCollectionUnion
	{
		/// <summary>
		/// Merge collections, aka Union in some programming languages.
		/// In all cases Items already in first collection is not added.
		/// </summary>
		public static DiagramItemCollection UnionItems(DiagramItemCollection first, DiagramItemCollection and)
		{
			// Items are appended in the order of the second collection, and first is changed in
			// place and returned. Duplicates that are already inside the second collection are
			// added only once.
			foreach (DiagramItem item in and)
			{
				if (!first.Contains(item))
					first.Add(item);
			}
			return first;
		}

		/// <summary>
		/// Merge collections, aka Union in some programming languages.
		/// In all cases Items already in first collection is not added.
		/// </summary>
		public static DiagramLinkCollection UnionLinks(DiagramLinkCollection first, DiagramLinkCollection and)
		{
			// first is changed in place and returned. Only links not yet contained in it are
			// appended.
			foreach (DiagramLink link in and)
			{
				if (!first.Contains(link))
					first.Add(link);
			}
			return first;
		}

		/// <summary>
		/// Merge collections, aka Union in some programming languages.
		/// In all cases Items already in first collection is not added.
		/// </summary>
		public static DiagramNodeCollection UnionNodes(DiagramNodeCollection first,
			DiagramNodeCollection and)
		{
			// first is changed in place and returned. Only nodes not yet contained in it are
			// appended.
			foreach (DiagramNode node in and)
			{
				if (!first.Contains(node))
					first.Add(node);
			}
			return first;
		}
	}
}
