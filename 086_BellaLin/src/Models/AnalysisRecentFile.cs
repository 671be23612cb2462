using Sydadex.Sql;
using ValmeZo;

namespace BellaLin.Models
{
	/// <summary>
	/// A dashboard or a job the user opened lately in BellaLin (the open panel's list).
	/// </summary>
	[SDL("ANALYSIS RECENT FILE")]
	public class AnalysisRecentFile : RecentFile
	{
		/// <summary>
		/// A job file, which opens in the execution panel rather than as a dashboard.
		/// </summary>
		public bool IsJob => Location?.Localizator?.EndsWith(FileExtensions.job.DefaultExtension(), System.StringComparison.OrdinalIgnoreCase) == true;
	}
}
