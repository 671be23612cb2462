namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides data for the ItemEditVerify event.
	/// </summary>
	public class ItemEditConfirmEventArgs : ItemConfirmEventArgs
	{
		private string editText;

		internal ItemEditConfirmEventArgs(Item item, string text)
			: base(item)
		{
			this.editText = text;
		}

		/// <summary>
		/// Gets a value indicating the new text of the item.
		/// </summary>
		public string NewText
		{
			get { return editText; }
		}
	}
}
