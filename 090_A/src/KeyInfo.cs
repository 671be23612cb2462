/// <summary>
/// The labels of a key in the current layout, and the one it shows now.
/// </summary>
internal struct KeyInfo
{
	public string Lower;
	public string Shift;
	public string Caps;
	public string Alt;

	/// <summary>
	/// The label the key shows for the current modifier state.
	/// </summary>
	public string VisualIO;
}
