namespace IxvoTran.Diagramming.Wpf.Fluent
{
	/// <summary>
	/// Provides extension methods for a diagram selection object.
	/// </summary>
	public static class SelectionExtensions
	{
		/// <summary>
		/// Gets or sets the current selection style.
		/// </summary>
		public static T Style<T>(this T selection, IxvoTran.Diagramming.Wpf.SelectionStyle value) where T : IxvoTran.Diagramming.Wpf.Selection
		{
			// The generic T keeps the selection's own type for the chain.
			selection.Style = value;
			return selection;
		}

		/// <summary>
		/// Gets or sets a value indicating whether several items can be selected at the same time.
		/// </summary>
		public static T AllowMultipleSelection<T>(this T selection, bool value) where T : IxvoTran.Diagramming.Wpf.Selection
		{
			// This only sets the flag. It does not change which items are already selected.
			selection.AllowMultipleSelection = value;
			return selection;
		}

		/// <summary>
		/// Gets or sets a value indicating whether free-form selection mode is turned on.
		/// </summary>
		public static T FreeFormMode<T>(this T selection, bool value) where T : IxvoTran.Diagramming.Wpf.Selection
		{
			selection.FreeFormMode = value;
			return selection;
		}

		/// <summary>
		/// Gets or sets whether items that intersect the selection area are included in the selection.
		/// </summary>
		public static T IncludeItemsIfIntersect<T>(this T selection, bool value) where T : IxvoTran.Diagramming.Wpf.Selection
		{
			selection.IncludeItemsIfIntersect = value;
			return selection;
		}

		/// <summary>
		/// Gets or sets a value indicating whether changing the selection sets the diagram's dirty flag.
		/// </summary>
		public static T SetsDirtyFlag<T>(this T selection, bool value) where T : IxvoTran.Diagramming.Wpf.Selection
		{
			selection.SetsDirtyFlag = value;
			return selection;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the selection extend mode is turned on.
		/// </summary>
		public static T ExtendMode<T>(this T selection, bool value) where T : IxvoTran.Diagramming.Wpf.Selection
		{
			selection.ExtendMode = value;
			return selection;
		}
	}
}
