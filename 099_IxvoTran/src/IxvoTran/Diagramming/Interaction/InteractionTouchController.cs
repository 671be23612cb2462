using System.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	// The drive that the touch controllers which create or modify items share (TouchController_DrawNode,
	// _DrawLink, _AdjustNode, _AdjustLink, _SelectionMove, _SelectPoint): the model's InteractionState
	// does the work, as the WinForms view's handle-drag controllers (121) run it.
	/// <summary>
	/// A touch controller that carries out its drag through an <see cref="InteractionState"/>.
	/// </summary>
	public abstract class InteractionTouchController : TouchController
	{
		protected InteractionTouchController(Diagram diagram)
		{
			Diagram = diagram;
		}

		/// <summary>
		/// Gets the diagram on which the controller operates.
		/// </summary>
		public Diagram Diagram { get; private set; }

		/// <summary>
		/// Creates the interaction state of the drag.
		/// </summary>
		protected abstract InteractionState CreateInteraction();

		public override void OnTouchDown(PointerInfo info)
		{
			interaction = CreateInteraction();
			interaction.Start(ToDoc(info.Location), Diagram);
		}

		public override void OnTouchMove(PointerInfo info)
		{
			if (interaction == null)
				return;
			PointF point = ToDoc(info.Location);
			interaction.ValidateAndSetCursor(point, Diagram);
			if (interaction.ShouldCancelDrag())
			{
				interaction.Cancel(Diagram);
				interaction = null;
				return;
			}
			interaction.Update(point, Diagram);
		}

		public override void OnTouchUp(PointerInfo info)
		{
			if (interaction == null)
				return;
			PointF point = ToDoc(info.Location);
			if (interaction.IsAllowed(point))
				interaction.Complete(point, Diagram);
			else
				interaction.Cancel(Diagram);
			interaction = null;
		}

		public override void OnCancel(PointerInfo info)
		{
			if (interaction != null)
				interaction.Cancel(Diagram);
			interaction = null;
		}

		internal override bool IsActive()
		{
			return interaction != null;
		}

		internal static PointF ToDoc(Xamarin.Forms.Point point)
		{
			return point.ToPointF();
		}

		private InteractionState interaction;
	}
}
