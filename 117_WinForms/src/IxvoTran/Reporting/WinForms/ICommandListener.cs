namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// Receives the state of an editor command registered with
	/// ReportEditor.RegisterCommandListener, e.g. a toolbar button that mirrors the command.
	/// </summary>
	public interface ICommandListener
	{
		/// <summary>
		/// Called when the command becomes enabled or disabled, visible or hidden.
		/// </summary>
		void UpdateState(bool enabled, bool visible);
	}
}
