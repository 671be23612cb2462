namespace IxvoTran.Diagramming
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Represents a control that renders nodes in a tree.
	/// </summary>
	public class TreeView : ItemsControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TreeView"/> class.
		/// </summary>
		public TreeView()
		{
			DefaultStyleKey = typeof(TreeView);

			// The template is applied at construction time so its parts exist before the first
			// layout pass.
			this.ApplyTemplate();
		}

		/// <summary>
		/// Creates the item.
		/// </summary>
		/// <returns></returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new TreeViewItem();
		}

		/// <summary>
		/// Determines whether [is item its own container override] [the specified item].
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>
		/// 	<c>true</c> if [is item its own container override] [the specified item]; otherwise, <c>false</c>.
		/// </returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// TreeViewItem instances are used directly as their own containers; anything else is
			// wrapped in a new TreeViewItem.
			return item is TreeViewItem;
		}
	}
}
