/// <summary>
/// Builds two node-by-node matrices from a model's links using endpoint Index values, which must
/// lie within 0 to Nodes.Count - 1. adjacency marks both directions; directedAdjacency marks only
/// origin to destination.
/// </summary>
internal class GraphAdjacency
{
	internal bool[,] adjacency;
	internal bool[,] directedAdjacency;

	public GraphAdjacency(LayoutModel model)
	{
		adjacency = new bool[model.Nodes.Count, model.Nodes.Count];
		directedAdjacency = new bool[model.Nodes.Count, model.Nodes.Count];

		for (int index = 0; index < model.Links.Count; index++)
		{
			var link = model.Links[index];
			LayoutVertex origin = link.Origin;
			LayoutVertex destination = link.Destination;

			int from = origin.Index;
			int to = destination.Index;

			adjacency[to, from] = true;
			adjacency[from, to] = true;

			directedAdjacency[from, to] = true;
		}
	}
}
