namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Draws a free-form node along the touch's path; with convertToShape the drawn outline becomes
	/// the diagram's free-form target shape that it matches best.
	/// </summary>
	public class TouchController_FreeForm : TouchController
	{
		public TouchController_FreeForm(Diagram diagram, bool convertToShape)
		{
			this.diagram = diagram;
			this.convertToShape = convertToShape;
		}

		public override void OnTouchDown(PointerInfo info)
		{
			node = new FreeFormNode(diagram) { ConvertToShape = convertToShape };
			node.Points.Add(InteractionTouchController.ToDoc(info.Location));
		}

		public override void OnTouchMove(PointerInfo info)
		{
			if (node == null)
				return;
			node.Points.Add(InteractionTouchController.ToDoc(info.Location));
			node.UpdateFromPoints();
			diagram.Invalidate();
		}

		public override void OnTouchUp(PointerInfo info)
		{
			if (node == null)
				return;
			node.Points.Add(InteractionTouchController.ToDoc(info.Location));
			node.UpdateFromPoints();
			DiagramNode result = node;
			if (node.ConvertToShape)
				result = node.MatchShape(diagram.FreeFormTargets, Shape.FromId("Rectangle"));
			diagram.AppendNode(result);
			node = null;
		}

		public override void OnCancel(PointerInfo info)
		{
			node = null;
		}

		public override void DrawInteraction(Drawing.IGraphics graphics)
		{
			if (node != null && node.Points.Count > 1)
				node.Draw(graphics, diagram.RenderOptions);
		}

		private readonly Diagram diagram;
		private readonly bool convertToShape;
		private FreeFormNode node;
	}
}
