namespace IxvoTran.Svg
{
	/// <summary>
	/// The kind of a point of a path descriptor (PathDecriptorData.Type): a control point or a
	/// point on the path.
	/// </summary>
	internal enum PathPointType : byte
	{
		Control = 0,
		Line = 1
	}
}
