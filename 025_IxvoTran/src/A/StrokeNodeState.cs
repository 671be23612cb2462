using System.Windows.Ink;
using IxvoTran.Diagramming.Wpf;

namespace A
{
	/// <summary>
	/// Node state that also keeps a Stroke.
	/// </summary>
	internal class StrokeNodeState : DiagramNodeState
	{
		internal Stroke Stroke;
	}
}
