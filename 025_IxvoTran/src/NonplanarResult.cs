using System.Collections.Generic;

/// <summary>
/// Provides layout statistics.
/// </summary>
internal class NonplanarResult
{
	internal NonplanarResult()
	{
		// Starts empty; links are added after layout.
		nonplanarLinks = new List<IDiagramLink>();
	}

	/// <summary>
	/// Gets the list of nonplanar edges.
	/// </summary>
	public List<IDiagramLink> NonplanarLinks
	{
		get { return nonplanarLinks; }
	}

	List<IDiagramLink> nonplanarLinks;
}
