/*
 * Sizing modes, numbered implicitly from zero starting at Stretch.
 */
namespace IxvoTran.Charting.WinForms
{
	public enum ResizeType : int
	{
		Stretch,

		Fit,

		Center,

		Scrollable
	}
}
