/// <summary>
/// The kinds of bound items and members the mapping dialog lists properties for.
/// </summary>
internal enum ColumnKind
{
	None,
	ListMembers,
	IdMembers,
	LabelMember,
	DescriptionMember,
	SubLabelMember,
	AnchorMember,
	LocationMembers,
	FileLinkMember,
	LinkFilterMember,
	TableMembers,
	Shape,
	Link,
	Label,
	Container,
	Table,
	Gauge,
	Indicator,
	DockItem,
	Dock,
	GanttItem
}
