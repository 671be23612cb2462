namespace IxvoTran.Licensing
{
	/// <summary>
	/// Represents the possible states of a license key.
	/// </summary>
	public enum KeyValidity
	{
		/// <summary>
		/// The specified key is valid.
		/// </summary>
		Valid,

		/// <summary>
		/// The specified key has expired.
		/// </summary>
		Expired,

		/// <summary>
		/// The specified key is invalid.
		/// </summary>
		Invalid
	}
}
