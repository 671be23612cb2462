using System.Drawing;
using IxvoTran.Diagramming.Manipulators;

namespace IxvoTran.Diagramming.WinForms
{
	// Joined from 099_IxvoTran/src/IxvoTran/Diagramming/Interaction/InputState.cs (Xamarin.Forms
	// copy), on GDI+ types.
	/// <summary>
	/// Describes what the pointing device is over when a behavior chooses the controller of an
	/// interaction.
	/// </summary>
	public class InputState
	{
		/// <summary>
		/// Gets the position of the pointing device, in document coordinates.
		/// </summary>
		public PointF PointerPosition { get; internal set; }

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
		public float DragDistance { get; set; }
	}
}
