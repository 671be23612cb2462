namespace IxvoTran.DataBinding
{
	public partial class DataSourceTracker
	{
		/// <summary>
		/// Separates the parts of a target path: numeric parts index a collection, others name
		/// properties. A report's data range builds paths such as "2-Text" and "2--1-Text".
		/// </summary>
		private const string contextIndices = "-";

		/// <summary>
		/// The member holding an item's child collection; as a source member it stands for the
		/// source item itself.
		/// </summary>
		private const string itemsMember = "Items";

		/// <summary>
		/// Member names with no property behind them: the item's 1-based position, and the item
		/// itself.
		/// </summary>
		private const string contextPosition = "$Position";
		private const string contextVisible = "$Visible";
	}
}
