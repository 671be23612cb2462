using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.WinForms.Controllers
{
	/// <summary>
	/// Pointer controller that draws a free-form node along the pointer's path; on release the
	/// node joins the diagram, or the shape node whose shape fits its outline best when the node
	/// asks to be converted to a shape.
	/// </summary>
	/// <remarks>Written from its callers, DrawFreeFormsBehavior and LinkFreeFormsBehavior, which
	/// create it with the diagram and a constructor of the node.</remarks>
	internal class ShapeInteractionController : SinglePointerController
	{
		public ShapeInteractionController(Diagram diagram, NodeConstructor constructor)
		{
			this.diagram = diagram;
			this.constructor = constructor;
		}

		public override void OnPointerDown(PointerInfo pointer)
		{
			base.OnPointerDown(pointer);
			node = constructor() as FreeFormNode;
			if (node == null)
				return;
			node.Points.Add(pointer.StartPoint);
		}

		public override void OnPointerMove(PointerInfo pointer)
		{
			base.OnPointerMove(pointer);
			if (isCancelled || node == null)
				return;
			node.Points.Add(pointer.CurrentPoint);
			node.UpdateFromPoints();
			diagram.Invalidate();
		}

		public override void OnPointerUp(PointerInfo pointer)
		{
			base.OnPointerUp(pointer);
			if (isCancelled || node == null)
				return;
			node.Points.Add(pointer.CurrentPoint);
			node.UpdateFromPoints();

			DiagramNode result = node;
			if (node.ConvertToShape)
				result = node.MatchShape(diagram.FreeFormTargets, Shape.FromId("Rectangle"));
			diagram.Nodes.Add(result);
			diagram.RaiseCreated(result);
			node = null;
		}

		public override void OnCancel(PointerInfo pointer)
		{
			base.OnCancel(pointer);
			node = null;
		}

		public override void DrawInteraction(IGraphics graphics)
		{
			if (node != null && node.Points.Count > 1)
				node.Draw(graphics, diagram.RenderOptions);
		}

		private readonly Diagram diagram;
		private readonly NodeConstructor constructor;
		private FreeFormNode node;
	}
}
