namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The camera through which a 3D chart is seen.
	/// </summary>
	public enum CameraType
	{
		Perspective,
		Orthographic
	}
}
