namespace IxvoTran.Layout
{
	/// <summary>
	/// Specifies which rules take precedence.
	/// </summary>
	public enum PreferredRules
	{
		/// <summary>
		/// ConnectorRules is 0, so default(PreferredRules) equals ConnectorRules.
		/// </summary>
		ConnectorRules = 0,
		NodeRules = 1
	}
}
