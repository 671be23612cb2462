/*
 * Reports the display's horizontal and vertical resolution in dots per inch.
 */
namespace IxvoTran
{
	public interface IDisplayService
	{
		double DpiX { get; }
		double DpiY { get; }
	}
}
