/// <summary>
/// Enumerates three alignment choices: start, center and end.
/// </summary>
internal enum Alignment
{
	Start,

	Center,

    End
}
