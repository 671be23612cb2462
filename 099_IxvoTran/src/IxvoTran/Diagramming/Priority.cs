namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Tells which end of a link, or which side of a node, a link end is placed for
	/// (ConnectionPoint.GetSideEndPoint, GetFixedPoint). Written from its callers
	/// (TableConnectionPoint, FixedConnectionPoint); the global Priority of
	/// FeedElemRefAttributes.cs is another type.
	/// </summary>
	internal enum Priority
	{
		Origin,
		Destination,
		Left,
		Right
	}
}
