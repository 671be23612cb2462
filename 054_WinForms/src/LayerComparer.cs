using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;

/// <summary>
/// Implements layer ordering comparing.
/// </summary>
internal class LayerComparer : System.Collections.Generic.IComparer<LayerListViewItem>
{
	/// <summary>
	/// Initializes a new instance of the LayerComparer class.
	/// </summary>
	/// <param name="diagram">The diagram to order the layers in.</param>
	public LayerComparer(Diagram diagram)
	{
		this.diagram = diagram;
	}

	/// <summary>
	/// Compares a couple of layer list items.
	/// </summary>
	/// <param name="a">First item to compare.</param>
	/// <param name="b">Second item to compare.</param>
	public int Compare(LayerListViewItem a, LayerListViewItem b)
	{
		// The same item compares equal without reading its layer.
		if (a == b) return 0;

		Layer la = a.Layer, lb = b.Layer;
		// The lower ZIndex sorts first. Equal ZIndex values fall back to order in diagram.Layers,
		// so the result is a stable total order for layers that are present. A layer missing from
		// Layers gets IndexOf -1 and sorts before the others with the same ZIndex.
		if (la.ZIndex != lb.ZIndex) return la.ZIndex.CompareTo(lb.ZIndex);

		int ia = diagram.Layers.IndexOf(la);
		int ib = diagram.Layers.IndexOf(lb);
		return ia.CompareTo(ib);
	}

	private Diagram diagram;
}
