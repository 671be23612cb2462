/*
 * Splits a document into its connected components, following links in both directions so that
 * direction does not separate nodes. It takes nodes from a clone of the document's node list one
 * at a time, and grows a new document from each node by flood-fill. Every node it reaches is
 * removed from that remaining list, so each node ends up in exactly one component. Each component
 * document comes from the factory and holds its nodes plus every link touching them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ComponentSplitter
{
    #region Public Static Methods

    public static IDiagramDocument[] SplitComponents(IDiagramDocument document, IDocumentProvider factory)
    {
        NodeList remainingNodes = document.Nodes.Clone();

        IDiagramDocument currentSet = null;
        ArrayList sets = new ArrayList();

        while (remainingNodes.Count > 0)
        {
            LayoutNode fillNode = remainingNodes[0];
            remainingNodes.RemoveAt(0);

            // Each component gets a fresh document from the factory; the seed node is already off
            // the remaining list.
            currentSet = factory.CreateNodeList();
            currentSet.Nodes.Add(fillNode);

            //	for each unprocessed node 'fillNode'...
            //	Note that the node list is growing each time a node is added (in-link, out-link code)
            for (int nodeIndex = 0; nodeIndex < currentSet.Nodes.Count; ++nodeIndex)
            {
                // The loop bound is re-read every pass, so nodes appended below are visited too,
                // making this a breadth-first fill. For example, with A→B, B→C and a lone D, the
                // first set grows A, B, C and the second holds only D.
                fillNode = currentSet.Nodes[nodeIndex];

                foreach (IDiagramLink inLink in fillNode.InLinks)
                {
                    if (!currentSet.Nodes.Contains(inLink.Origin))
                    {
                        currentSet.Nodes.Add(inLink.Origin);
                        // Dropping the node here stops the outer loop from seeding a second
                        // component with it.
                        remainingNodes.Remove(inLink.Origin);
                    }

                    // A link is met once from each of its ends, so this check stops it being added
                    // twice.
                    if (!currentSet.Links.Contains(inLink))
                        currentSet.Links.Add(inLink);
                }

                foreach (IDiagramLink outLink in fillNode.OutLinks)
                {
                    if (!currentSet.Nodes.Contains(outLink.Destination))
                    {
                        currentSet.Nodes.Add(outLink.Destination);
                        remainingNodes.Remove(outLink.Destination);
                    }

                    if (!currentSet.Links.Contains(outLink))
                        currentSet.Links.Add(outLink);
                }
            }

            sets.Add(currentSet);
        }

        // An empty document never enters the while loop and yields a zero-length array.
        IDiagramDocument[] results = new IDiagramDocument[sets.Count];
        for (int i = 0; i < sets.Count; i++)
            results[i] = sets[i] as IDiagramDocument;

        return results;
    }

    #endregion
}
