/// <summary>
/// Represents a stage of processing.
/// </summary>
internal enum ProcessStage
{
	/// <summary>
	/// The initial stage.
	/// </summary>
	Initial = 0,
	/// <summary>
	/// The middle stage.
	/// </summary>
	Middle = 1,
	/// <summary>
	/// The final stage.
	/// </summary>
	Final = 2
}
