/// <summary>
/// Two-valued choice between a primary and a secondary export format.
/// </summary>
internal enum ExportFormat
{
	Primary,

	Secondary
}
