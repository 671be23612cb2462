using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Stores diagram node properties that can not be serialized to XAML.
	/// </summary>
	public class ShapeNodeState : DiagramNodeState
	{
		internal Shape Shape;
		internal StringFormat TextFormat;

		internal ImageAlign ImageAlign;
		/// <summary>
		/// An image can come from a resource location or a web location, and both strings are kept
		/// here.
		/// </summary>
		internal string ImageResourceLocation;
		internal string ImageWebLocation;
		internal object[] shapeValues;
	}

	/// <summary>
	/// Stores container node properties that can not be serialized to XAML.
	/// </summary>
	public class ContainerNodeState : ShapeNodeState
	{
		/// <summary>
		/// Children and the two allow flags are saved together so a restored container regains both
		/// its members and its add and remove rules.
		/// </summary>
		internal DiagramNode[] Children;
		internal bool allowAddChildren;
		internal bool allowRemoveChildren;
	}
}
