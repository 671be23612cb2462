/*
 * Validation data for a tab name, adding the proposed name to the cancelable tab event.
 */
namespace IxvoTran.Spreadsheet
{
	internal class TabNameValidationEventArgs : TabValidationEventArgs
	{
		public TabNameValidationEventArgs(Tab tab, string newName)
			: base(tab)
		{
			NewName = newName;
		}

		public string NewName { get; private set; }
	}
}
