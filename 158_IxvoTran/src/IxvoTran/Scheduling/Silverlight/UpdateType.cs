/*
 * Kinds of refresh that Update passes down the cell tree, from a full rebuild to none.
 */
namespace IxvoTran.Scheduling.Silverlight
{
	internal enum UpdateType
	{
		RebuildTree,
		UpdateAll,
		UpdateSelection,
		ScrollView,
        Resize,
        RebuildItems,
        UpdateItems,
        UpdateAllItems,
        UpdateItemSelection,
        UpdateItemPosition,
        UpdateUnitCellStyles,
        UpdateItemStyles,
        None
	}
}
