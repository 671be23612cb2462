namespace IxvoTran.Mapping
{
	/// <summary>
	/// Converts between map (world) coordinates and device coordinates.
	/// </summary>
	public interface ITransform
	{
		Point WorldToDevice(Point point);

		Point[] WorldToDevice(Point[] points);

		Rect WorldToDevice(Rect rect);

		Point DeviceToWorld(Point point);
	}
}
