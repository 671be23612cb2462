namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Event data for a dock item about to be closed; setting Cancel keeps it open.
	/// </summary>
	public class ItemClosingEventArgs : ItemEventArgs
	{
		private bool cancel;

		public ItemClosingEventArgs(DockItem item)
			: base(item)
		{
		}

		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
