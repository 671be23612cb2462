/*
 * Relays pointer input to a Manipulator's mouse handlers: down passes the pointer's StartPoint,
 * while move and up pass its CurrentPoint. None of the overrides calls the base implementation,
 * and no state is kept between calls beyond the diagram and manipulator given to the constructor,
 * so each event is forwarded on its own.
 */
using IxvoTran.Diagramming.Wpf.Controllers;

namespace A
{
	internal class ManipulatorController : SinglePointerController
	{
		private readonly IxvoTran.Diagramming.Wpf.Diagram diagram;

		private readonly IxvoTran.Diagramming.Wpf.Manipulator manipulator;

		public ManipulatorController(IxvoTran.Diagramming.Wpf.Diagram diagram, IxvoTran.Diagramming.Wpf.Manipulator manipulator)
		{
			this.diagram = diagram;
			this.manipulator = manipulator;
		}

		public override void OnPointerDown(IxvoTran.Diagramming.Wpf.PointerInfo pointer)
		{
			double num = diagram.EffectiveTouchHitDistance();
			manipulator.OnMouseDown(pointer.StartPoint);
		}

		public override void OnPointerMove(IxvoTran.Diagramming.Wpf.PointerInfo pointer)
		{
			double num = diagram.EffectiveTouchHitDistance();
			manipulator.OnMouseMove(pointer.CurrentPoint);
		}

		public override void OnPointerUp(IxvoTran.Diagramming.Wpf.PointerInfo pointer)
		{
			double num = diagram.EffectiveTouchHitDistance();
			manipulator.OnMouseUp(pointer.CurrentPoint);
		}
	}
}
