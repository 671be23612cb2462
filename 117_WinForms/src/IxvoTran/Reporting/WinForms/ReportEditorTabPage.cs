namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// Specifies the tab page of the report editor: the design view or the preview.
	/// </summary>
	public enum ReportEditorTabPage
	{
		Design,
		Preview
	}
}
