/*
 * Holds one link's routing data: its tile path, source and target points, and a Segments list that
 * the constructor leaves null.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming;

internal class LinkRoute
{
	public DiagramLink Link;
	public List<Tile> Nodes;
	public DoublePoint Source;
	public DoublePoint Target;
	public List<Segment> Segments;
	
	public LinkRoute(DiagramLink link, List<Tile> nodes, DoublePoint source, DoublePoint target)
	{
		Link = link;
		Nodes = nodes;
		Source = source;
		Target = target;
	}		
}
