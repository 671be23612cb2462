/*
 * Splits a diagram model into its connected pieces. It takes the first unvisited node and grows a
 * new model from the provider by following links both ways. It returns one model per piece, in the
 * order the pieces are found.
 */
using System.Collections;

sealed class ComponentSplitter
{
	public static IDiagramModel[] SplitIntoComponents(IDiagramModel model, IDiagramProvider provider)
	{
		NodeCollection remaining = model.nodes.Clone() as NodeCollection;
		IDiagramModel component = null;
		ArrayList components = new ArrayList();

		while (remaining.Count > 0)
		{
			ITreeMapNode node = remaining[0];
			remaining.RemoveAt(0);

			component = provider.GetDiagram();
			component.nodes.Append(node);

			// The list grows while it is scanned, so this loop is a breadth-first walk. Each node
			// it reaches is removed from remaining, so that node never seeds another piece.
			for (int i = 0; i < component.nodes.Count; i++)
			{
				node = component.nodes[i];

				foreach (IConnectorLink link in node.styleInfo)
				{
					if (!component.nodes.HasItem(link.Origin))
					{
						component.nodes.Append(link.Origin);
						remaining.RemoveItem(link.Origin);
					}
					if (!component.layers.HasItem(link))
						component.layers.Append(link);
				}

				foreach (IConnectorLink link in node.OutLinkSet)
				{
					if (!component.nodes.HasItem(link.Destination))
					{
						component.nodes.Append(link.Destination);
						remaining.RemoveItem(link.Destination);
					}
					if (!component.layers.HasItem(link))
						component.layers.Append(link);
				}
			}

			components.Add(component);
		}

		IDiagramModel[] result = new IDiagramModel[components.Count];
		for (int i = 0; i < components.Count; i++)
			result[i] = components[i] as IDiagramModel;
		return result;
	}
}
