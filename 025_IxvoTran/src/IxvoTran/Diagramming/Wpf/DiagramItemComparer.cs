using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Orders items as the diagram draws them: by layer, then by z-index. Written from its
	/// caller (the hit-test queries of Diagram.HitTesting.cs).
	/// </summary>
	internal class DiagramItemComparer : IComparer<DiagramItem>
	{
		public DiagramItemComparer(Diagram diagram)
		{
			this.diagram = diagram;
		}

		public int Compare(DiagramItem x, DiagramItem y)
		{
			if (ReferenceEquals(x, y))
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;
			int lx = x.LayerIndex < 0 ? 0 : x.LayerIndex;
			int ly = y.LayerIndex < 0 ? 0 : y.LayerIndex;
			if (lx != ly)
				return lx.CompareTo(ly);
			return x.ZIndex.CompareTo(y.ZIndex);
		}

		private readonly Diagram diagram;
	}
}
