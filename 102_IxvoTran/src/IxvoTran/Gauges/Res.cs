namespace IxvoTran.Gauges
{
	/// <summary>
	/// Messages of the gauge model, by name.
	/// </summary>
	internal static class Res
	{
		/// <summary>
		/// The arguments of a path command do not match the command.
		/// </summary>
		internal const string ArgcNotMatching = "The number or kind of the arguments does not match the path command.";
	}
}
