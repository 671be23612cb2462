using ValmeZo;

namespace BellaLin.Models
{
	/// <summary>
	/// The document a BellaLin main window holds: its dashboard.
	/// </summary>
	public class AnalysisDocumentInfo : DorsaVel.DocumentInfo
	{
		public Dashboard Dashboard { get; }

		public AnalysisDocumentInfo(Dashboard dashboard)
		{
			Dashboard = dashboard;
		}
	}
}
