using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/DiagramItemState.cs (Silverlight copy).
	/// <summary>
	/// Makes it possible to restore an item to an earlier state.
	/// </summary>
	public class DiagramItemState
	{
		#region Fields

		internal int zIndex;
		internal bool selected;
		internal bool locked;
		internal HandlesStyle handlesStyle;
		internal object toolTip;
		internal bool ignoreLayout;
		internal Dictionary<object, object> layoutTraits;
		internal object[] itemValues;
		internal bool visible;
		internal object id;

		public DiagramItemState()
		{
		}
		#endregion
	}
}
