namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Where a dock item is shown. The upper-case names and the newer names stand for the same
	/// modes: DIALOG (Docked, DockWindow) docks the window at a side of the dock control, DOCKED
	/// (FloatingWindow) floats it in its own frame, TABBED (TabbedDocument) puts it in the tabbed
	/// document area, AUTOHIDE collapses it to a tab at the control's edge, and FULLDOCUMENT shows
	/// its content alone in a dialog window.
	/// </summary>
	public enum DockWindowMode
	{
		DIALOG,
		DOCKED,
		TABBED,
		AUTOHIDE,
		FULLDOCUMENT,

		Docked = DIALOG,
		DockWindow = DIALOG,
		FloatingWindow = DOCKED,
		TabbedDocument = TABBED
	}
}
