using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Controllers
{
	/// <summary>
	/// Forwards pointer input to an item label that is being modified.
	/// </summary>
	public class ModifyLabelController : SinglePointerController
	{
		#region Constructor

		/// <summary>
		/// Creates a controller that modifies the specified label.
		/// </summary>
		/// <param name="label">The label to modify.</param>
		public ModifyLabelController(ItemLabel label)
		{
			this.label = label;
		}

		#endregion

		#region Overrides

		public override void OnPointerDown(PointerInfo pointer)
		{
			base.OnPointerDown(pointer);
			// Pointer events are passed on in document coordinates, and the base handler runs
			// first.
			label.OnMouseDown(pointer.CurrentPoint);
		}

		public override void OnPointerMove(PointerInfo pointer)
		{
			base.OnPointerMove(pointer);
			label.OnMouseMove(pointer.CurrentPoint);
		}

		public override void OnPointerUp(PointerInfo pointer)
		{
			base.OnPointerUp(pointer);
			label.OnMouseUp(pointer.CurrentPoint);
		}

		public override void OnCancel(PointerInfo pointer)
		{
			base.OnCancel(pointer);
		}

		#endregion

		#region Variables

		ItemLabel label;

		#endregion
	}
}
