namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines the layout style of the Item elements in a ResourceView calendar type.
    /// </summary>
	public enum ResourceViewStyle
	{
        /// <summary>
        /// The items are organized on exactly one row per individual resource.
        /// </summary>
        General,
        /// <summary>
        /// The layout of the items is similar to the one of the general style, but the space for each individual resource is limitied by its assigned row height.
        /// </summary>
        Lanes
	}
}
