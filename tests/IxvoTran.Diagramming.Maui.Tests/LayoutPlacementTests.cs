using System.Collections;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Maui.Tests
{
	// The public layouts' own steps that take no Diagram (every whole layout run makes or takes
	// one, and new Diagram() stops at the hidden StringDecoder table on this flavour).
	public class LayoutPlacementTests
	{
		[Fact]
		public void MinimalAreaPlacementPacksTheGraphsWithoutOverlapsAndKeepsTheirSizes()
		{
			// Layout.ApplyMinimalAreaPlacement queues each graph as a PositionedItem with its
			// bounds and moves it where LayoutAlgorithm.TryPack puts it.
			var sizes = new[] { new Size(100, 60), new Size(40, 40), new Size(80, 30), new Size(30, 90) };
			var items = new ArrayList();
			for (int i = 0; i < sizes.Length; i++)
				items.Add(new PositionedItem(i, new Rect(new Point(0, 0), sizes[i])));

			Assert.True(LayoutAlgorithm.TryPack(new Size(10, 10), items, out ArrayList packed));

			Assert.Equal(sizes.Length, packed.Count);
			var placed = new List<PositionedItem>();
			foreach (PositionedItem item in packed)
			{
				Assert.Equal(sizes[(int)item.Item], item.Bounds.Size);
				foreach (PositionedItem other in placed)
					Assert.False(item.Bounds.IntersectsWith(other.Bounds), item.Item + " overlaps " + other.Item);
				placed.Add(item);
			}
		}
	}
}
