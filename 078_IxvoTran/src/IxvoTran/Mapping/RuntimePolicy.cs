namespace IxvoTran.Mapping
{
	/// <summary>
	/// Process-wide switches of the drawing code.
	/// </summary>
	public static class RuntimePolicy
	{
		static RuntimePolicy()
		{
			UseCaching = true;
			DrawHighlights = true;
		}

		/// <summary>
		/// Gets or sets whether shapes draw from point lists thinned to the pixel size.
		/// </summary>
		public static bool UseCaching { get; set; }

		/// <summary>
		/// Gets or sets whether layers draw their highlights together with their shapes.
		/// </summary>
		public static bool DrawHighlights { get; set; }

		/// <summary>
		/// Gets or sets whether background render threads are running.
		/// </summary>
		public static bool RunningThreads { get; set; }
	}
}
