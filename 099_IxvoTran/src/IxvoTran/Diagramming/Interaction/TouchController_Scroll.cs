namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Scrolls the diagram with the touch: the document point where the touch went down stays
	/// under it.
	/// </summary>
	public class TouchController_Scroll : TouchController
	{
		public TouchController_Scroll(Diagram diagram)
		{
			this.diagram = diagram;
		}

		public override void OnTouchDown(PointerInfo info)
		{
			grabbed = info.Location;
		}

		public override void OnTouchMove(PointerInfo info)
		{
			// The pointer's document point moves by the scroll: scrolling back by the difference puts
			// the grabbed point under the touch again.
			diagram.ScrollX -= info.Location.X - grabbed.X;
			diagram.ScrollY -= info.Location.Y - grabbed.Y;
		}

		private readonly Diagram diagram;
		private Xamarin.Forms.Point grabbed;
	}
}
