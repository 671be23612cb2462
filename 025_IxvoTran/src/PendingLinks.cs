/*
 * Collects distinct pending links in one shared collection, which is cleared when the outermost of
 * nested BeginBatch and EndBatch calls starts or ends.
 */
using IxvoTran.Diagramming.Wpf;

internal static class PendingLinks
{
	private static int batchCount;

	internal static void BeginBatch()
	{
		if (batchCount == 0)
			Links.Clear();

		batchCount++;
	}

	internal static void EndBatch()
	{
		batchCount--;

		if (batchCount == 0)
			Links.Clear();
	}

	internal static void AddPendingLink(DiagramLink link)
	{
		if (!Links.Contains(link))
			Links.Add(link);
	}

	internal static DiagramLinkCollection Links = new DiagramLinkCollection();
}
