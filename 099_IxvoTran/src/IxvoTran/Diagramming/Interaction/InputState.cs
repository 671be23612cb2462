using IxvoTran.Diagramming.Manipulators;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public class InputState
	{
		/// <summary>
		/// Gets the position of the pointing device.
		/// </summary>
		public Xamarin.Forms.Point PointerPosition { get; internal set; }

		/// <summary>
		/// Gets the item that the pointing device is over or null
		/// if nothing is pointed.
		/// </summary>
		public DiagramItem PointedItem { get; internal set; }

		/// <summary>
		/// Gets the adjustment handle that the pointing device is over or null
		/// if no adjustment handle is pointed.
		/// </summary>
		public AdjustmentHandle PointedHandle { get; internal set; }

		/// <summary>
		/// Gets the manipulator that the pointing device is over or null
		/// if no manipulator is pointed.
		/// </summary>
		public Manipulator PointedManipulator { get; internal set; }

		/// <summary>
		/// Gets the distance of the pointing device the location it went
		/// down at.
		/// </summary>
		public double DragDistance { get; set; }
	}
}
