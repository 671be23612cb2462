namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Provides an easy mechanism to access component trees.
	/// </summary>
	public class ComponentVisitor
	{
		/// <summary>
		/// Visits a panel component.
		/// </summary>
		/// <param name="panel">The panel component to visit.</param>
		public virtual void VisitPanel(Panel panel)
		{
		}

		/// <summary>
		/// Visits a plot component.
		/// </summary>
		/// <param name="plot">The plot component to visit.</param>
		public virtual void VisitPlot(Plot plot)
		{
		}
	}
}
