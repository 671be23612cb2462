namespace IxvoTran.Licensing
{
	/// <summary>
	/// Specifies the possible types of the licenses.
	/// </summary>
	public enum LicenseType
	{
		/// <summary>
		/// License for single developer.
		/// </summary>
		SingleDeveloper,

		/// <summary>
		/// License for four developer team.
		/// </summary>
		FourDevelopersTeam,

		/// <summary>
		/// License for eight developer team.
		/// </summary>
		EightDevelopersTeam,

		/// <summary>
		/// Site-wide license.
		/// </summary>
		SiteWide,

		/// <summary>
		/// Enterprise license.
		/// </summary>
		Enterprise
	}
}
