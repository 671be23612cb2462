/*
 * Tab event data with a Cancel flag that starts false and that a handler can set through the
 * public setter.
 */
namespace IxvoTran.Spreadsheet
{
	internal class TabValidationEventArgs : TabEventArgs
	{
		public TabValidationEventArgs(Tab tab)
			: base(tab)
		{
			Cancel = false;
		}

		public bool Cancel { get; set; }
	}
}
