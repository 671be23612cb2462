using System.Windows.Controls;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The panel beside a ShapeDesignerCanvas that shows the properties of the designed shape.
	/// Written from its one caller, the designer metadata (029), which hides it from the toolbox;
	/// it stands in no part.
	/// </summary>
	public class ShapeDesignerPropertyPanel : Control
	{
	}
}
