/*
 * Passes a single pointer's press, move and release points straight to a Manipulator's mouse
 * handlers. The press uses the start point, and the move and release use the current point. None
 * of the handlers calls the base implementation or checks the canceled flag, and the controller
 * keeps no interaction state of its own.
 */
namespace IxvoTran.Diagramming.Wpf.Controllers
{
	/// <summary>
	/// Controlls the process of modifying a link manipulator using a Manipulator object.
	/// </summary>
	class ModifyManipulatorController : SinglePointerController
	{
		public ModifyManipulatorController(
			Diagram diagram,
			Manipulator manipulator)
		{
			this.diagram = diagram;
			this.manipulator = manipulator;
		}

		public override void OnPointerDown(PointerInfo pointer)
		{
            this.diagram.EffectiveTouchHitDistance();

            var startPoint = pointer.StartPoint;
            this.manipulator.OnMouseDown(startPoint);
		}

		public override void OnPointerMove(PointerInfo pointer)
		{
            this.diagram.EffectiveTouchHitDistance();
            var currPoint = pointer.CurrentPoint;
			this.manipulator.OnMouseMove(currPoint);
		}

        public override void OnPointerUp(PointerInfo pointer)
        {
            this.diagram.EffectiveTouchHitDistance();
            var newPoint = pointer.CurrentPoint;
            this.manipulator.OnMouseUp(newPoint);
        }

		// ------------------------------------------------------------ 

		private readonly Diagram diagram;
		private readonly Manipulator manipulator;
	}
}
