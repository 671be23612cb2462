using ValmeZo;

namespace BellaLin.Models
{
	public static class ExtensionesDeDashboard
	{
		/// <summary>
		/// Saves the dashboard in its place and puts it first in the user's recent files.
		/// </summary>
		public static bool SaveAndUpdateRecentFiles(this Dashboard dashboard, AnalysisUserProperties properties)
		{
			if (!dashboard.Save())
				return false;
			properties.ArchivosRecientes.FindRecentFile(dashboard.ReportDefinition.Location, true);
			return true;
		}
	}
}
