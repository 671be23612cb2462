namespace IxvoTran
{
	/// <summary>
	/// Optional interface that notifies a type about its initialization.
	/// </summary>
	public interface ISupportInitialize
	{
		/// <summary>
		/// Indicates that initialization is about to start.
		/// </summary>
		void BeginInit();

		/// <summary>
		/// Indicates that initialization has been completed.
		/// </summary>
		void EndInit();
	}
}
