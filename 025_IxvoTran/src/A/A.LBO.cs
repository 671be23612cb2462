using System.Windows.Ink;
using IxvoTran.Diagramming.Wpf;

namespace A
{
	/// <summary>
	/// Node state that also keeps a Stroke in EO.
	/// </summary>
	internal class LBO : DiagramNodeState
	{
		internal Stroke EO;
	}
}
