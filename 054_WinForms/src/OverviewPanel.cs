using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Displays the thumbnail of a layer.
/// </summary>
[ToolboxItem(false)]
internal class OverviewPanel : Control
{
	public OverviewPanel() : base()
	{
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		// Opaque skips background erasing; the thumbnail's paint handler draws the whole area
		// itself.
		SetStyle(ControlStyles.Opaque, true);
	}
}
