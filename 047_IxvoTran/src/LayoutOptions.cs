using Microsoft.Maui.Graphics;

/// <summary>
/// Contains additional parameters for the grid routing algorithm.
/// <seealso cref="OrthogonalRouter2"/>
/// </summary>
internal class LayoutOptions
{
	/// <summary>
	/// Gets or sets the node size setting.
	/// </summary>
	/// <remarks><para>By default the value is 5,5.</para></remarks>
	public Size NodeSize { get; set; }
	/// <summary>
	/// Gets or sets the node the layout starts from.
	/// </summary>
	/// <value><c>null</c>, if the node with the deepest tree should be used; otherwise a chosen node.</value>
	public ITreeMapNode StartNode { get; set; }
	/// <summary>
	/// Gets or sets the direction of the layout.
	/// </summary>
	public FlowDirection LayoutMode { get; set; }
	/// <summary>
	/// Gets or sets the horizontal distance between grid columns.
	/// </summary>
	public double HorizontalSpacing { get; set; }
	/// <summary>
	/// Gets or sets the vertical distance between grid rows.
	/// </summary>
	public double VerticalSpacing { get; set; }

	/// <summary>
	/// Gets or sets the distance between overlapping parallel link segments.
	/// </summary>
	public double SegmentSpacing { get; set; }

	public LayoutOptions()
	{
		// These defaults are in the units later used for node coordinates; NodeSize is not read by
		// OrthogonalRouter2.
		this.NodeSize = new Size(5, 5);
		this.LayoutMode = FlowDirection.Forward;
		this.HorizontalSpacing = 5.0;
		this.VerticalSpacing = 5.0;
		// SegmentSpacing is the gap between parallel segments on one grid line; it should stay
		// smaller than the grid spacing so shifted segments do not reach the next line.
		this.SegmentSpacing = 2.0;
	}
}
