using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Manages the interaction with node or link labels.
	/// </summary>
	public class ModifyLabelController : SinglePointerController
	{
		/// <summary>
		/// Initializes a new instance of the ModifyLabelController class with the specified label.
		/// </summary>
		/// <param name="label">The label.</param>
		public ModifyLabelController(ItemLabel label)
		{
			this.label = label;
		}

		/// <summary>
		/// Sent when the topmost pointer was pressed down.
		/// </summary>
		/// <param name="pointer">The pointer that went down.</param>
		public override void OnPointerDown(PointerInfo pointer)
		{

			// The base call comes first so any state kept by the base class is updated before the
			// label reacts.
			base.OnPointerDown(pointer);
			// The label gets the raw current point; hit testing and the choice between dragging
			// and reshaping are left to the label.
			label.OnMouseDown(pointer.CurrentPoint);
		}

		/// <summary>
		/// Sent when the topmost pointer moves.
		/// </summary>
		/// <param name="pointer">The pointer that moved.</param>
		public override void OnPointerMove(PointerInfo pointer)
		{
			base.OnPointerMove(pointer);
			label.OnMouseMove(pointer.CurrentPoint);
		}

		/// <summary>
		/// Sent when the topmost pointer was released.
		/// </summary>
		/// <param name="pointer">The pointer that went up.</param>
		public override void OnPointerUp(PointerInfo pointer)
		{
			base.OnPointerUp(pointer);
			// The base handler runs before the label sees the release, the same order used for
			// down and move.
			label.OnMouseUp(pointer.CurrentPoint);
		}

		/// <summary>
		/// Sent when the interaction was invalidated, e.g. when the pointer got
		/// captured by the operating system for some reason.
		/// </summary>
		/// <param name="pointer">The pointer.</param>
		public override void OnCancel(PointerInfo pointer)
		{

			// The label gets no notice of a cancel, so anything it changed during the drag is left
			// as it is.
			base.OnCancel(pointer);
		}

		ItemLabel label;
	}
}
