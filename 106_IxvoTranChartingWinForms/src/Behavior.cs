/*
 * Bit flags for allowed drag and zoom actions; combine with OR.
 */
namespace IxvoTran.Charting.WinForms
{
    [System.Flags]
    public enum Behavior : int
    {
		AllowXDrag = 1,

		AllowYDrag = 2,

		ZoomChart = 4,

		DoNothing = 0
	}
}
