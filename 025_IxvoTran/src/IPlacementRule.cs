/// <summary>
/// Checks node placement against tree options; a second overload adds a progress callback.
/// </summary>
internal interface IPlacementRule
{
	bool CanPlace(LayoutNode node, TreeLayoutOptions2 options);

	bool CanPlace(LayoutNode node, TreeLayoutOptions2 options, ProgressCallback progress);
}
