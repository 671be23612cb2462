namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides data for the ItemEditVerify and ItemDeleteVerify event.
	/// </summary>
	public class ItemConfirmEventArgs : ItemEventArgs
	{
		private bool confirm;

		internal ItemConfirmEventArgs(Item item)
			: base(item)
		{
			// Operations are confirmed by default; a handler must set Confirm to false to veto
			// one.
			this.confirm = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the pending operation
		/// should be confirmed.
		/// </summary>
		public bool Confirm
		{
			get { return confirm; }
			set { confirm = value; }
		}
	}
}
