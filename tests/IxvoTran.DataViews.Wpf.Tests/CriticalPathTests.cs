using Xunit;

namespace IxvoTran.DataViews.Wpf.Tests
{
	/// <summary>
	/// The critical path that ProjectViewModel.FindCriticalPath asks the activity graph for: the
	/// heaviest chain of activities (weights are durations in days) from the first to the last.
	/// </summary>
	public class CriticalPathTests
	{
		[Fact]
		public void FindPathFollowsTheLongestChainOfActivities()
		{
			Graph graph = new Graph();
			Vertex start = graph.AddVertex();
			Vertex shortBranch = graph.AddVertex();
			Vertex longBranch = graph.AddVertex();
			Vertex end = graph.AddVertex();
			start.Weight = 1;
			shortBranch.Weight = 1;
			longBranch.Weight = 3;
			end.Weight = 1;
			graph.AddEdge(start, shortBranch);
			Edge toLong = graph.AddEdge(start, longBranch);
			graph.AddEdge(shortBranch, end);
			Edge fromLong = graph.AddEdge(longBranch, end);

			var path = graph.FindPath(start, end);

			Assert.Equal(new object[] { start, toLong, longBranch, fromLong, end }, path);
			Assert.Equal(5, end.RunningWeight);
		}

		[Fact]
		public void FindPathRunsThroughMilestonesOfZeroLength()
		{
			Graph graph = new Graph();
			Vertex start = graph.AddVertex();
			Vertex end = graph.AddVertex();
			Edge link = graph.AddEdge(start, end);

			Assert.Equal(new object[] { start, link, end }, graph.FindPath(start, end));
		}

		[Fact]
		public void FindPathIsEmptyWhenTheLastActivityCannotBeReached()
		{
			Graph graph = new Graph();
			Vertex start = graph.AddVertex();
			Vertex end = graph.AddVertex();
			graph.AddEdge(end, start);

			Assert.Empty(graph.FindPath(start, end));
		}
	}
}
