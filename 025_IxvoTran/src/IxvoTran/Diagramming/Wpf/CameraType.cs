namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies camera projection types.
	/// </summary>
	public enum CameraType
	{
		/// <summary>
		/// Perspective is 0, so default(CameraType) gives a perspective projection.
		/// </summary>
		Perspective = 0,
		Orthographic = 1
	}
}
