/*
 * Holds treemap options: squarified or slice-and-dice (default squarified), slice orientation
 * (default TopToBottom), padding removed from each cell (default 1, half per side), target area,
 * minimum cell side and container inset. Fields left unset stay zero, so LayoutArea starts empty.
 */
using IxvoTran.Diagramming;
using System.Drawing;

internal class TreeMapSettings
{
	RouteMode orientation;
	bool squarify;
	float padding;				
	RectangleF layoutArea;
	float minNodeSize, containerPadding;

	public TreeMapSettings()
	{
		Squarify = true;
		Orientation = RouteMode.TopToBottom;
		Padding = 1f;
	}

	public RouteMode Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	public bool Squarify
	{
		get { return squarify; }
		set { squarify = value; }
	}

	public float Padding
	{
		get { return padding; }
		set { padding = value; }
	}

	public RectangleF LayoutArea
	{
		get { return layoutArea; }
		set { layoutArea = value; }
	}

	public float MinNodeSize
	{
		get { return minNodeSize; }
		set { minNodeSize = value; }
	}

	public float ContainerPadding
	{
		get { return containerPadding; }
		set { containerPadding = value; }
	}
}
