/*
 * Holds two hash tables, a current set and a new set, each created empty on construction.
 */
using System.Windows;

namespace IxvoTran.Layout
{
	[Access(AccessType.Internal)]
	class PathStats
	{
		internal Diagramming.Hashtable currentSet;
		internal Diagramming.Hashtable newSet;

		internal PathStats()
		{
			this.currentSet = new Diagramming.Hashtable();
			this.newSet = new Diagramming.Hashtable();
		}
	}
}
