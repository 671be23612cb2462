using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace IxvoTran.Diagramming.Maui.Tests
{
	// 047's PathFinder on a graph of the engines' own types.
	public class PathFinderTests
	{
		// b's second link to its tree child c closes the cycle c-b; its tree walk must stop at b, not climb past
		// the root a, whose parent is itself.
		[Fact]
		public void ParallelLinkToATreeChildMakesATwoNodeCycle()
		{
			var graph = new TestGraph();
			TestNode a = graph.Node("a"), b = graph.Node("b"), c = graph.Node("c");
			graph.Link(a, b);
			graph.Link(b, c);
			graph.Link(b, c);
			graph.Link(c, b);

			var cycles = Task.Run(() => global::PathFinder.EnumerateDirectPaths(graph).ToList());
			Assert.True(cycles.Wait(TimeSpan.FromSeconds(5)), "the cycle search did not end");
			Assert.Contains(cycles.Result, cycle => cycle.Nodes.Count == 2);
		}
	}
}
