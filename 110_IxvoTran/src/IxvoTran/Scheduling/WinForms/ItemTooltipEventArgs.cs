namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Provides information about a tooltip event.
	/// </summary>
	public class ItemTooltipEventArgs : ItemEventArgs
	{
		private string tooltip;

		/// <summary>
		/// Only the library creates these; handlers read or replace the text through Tooltip rather
		/// than constructing their own.
		/// </summary>
		internal ItemTooltipEventArgs(Item item, string tooltip)
			: base(item)
		{
			this.tooltip = tooltip;
		}

		/// <summary>
		/// Specifies the tooltip text.
		/// This property can be set in a TooltipDisplaying event handler.
		/// Setting it to null cancels the display of the tooltip.
		/// </summary>
		public string Tooltip
		{
			get { return this.tooltip; }
			set { this.tooltip = value; }
		}
	}
}
