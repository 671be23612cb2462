namespace IxvoTran.Layout
{
	/// <summary>
	/// It contains some types of utility constant fields that we use throughout the project.
	/// </summary>
	static class Constants
	{
		#region Fields

		/// <summary>
        /// Returns 0.01 which is the minimum acceptable value.
        /// </summary>
		public static double gpw { get { return 0.01; } }

		#endregion
	}
}
