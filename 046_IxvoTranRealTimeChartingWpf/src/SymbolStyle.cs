/*
 * Enumerates the symbol styles: none, signal out of range, and trigger, valued 0 to 2.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
	public enum SymbolStyle
	{
    NONE                 = 0,
    SIGNAL_OUT_OF_RANGE  = 1,
    TRIGGER              = 2,
  };
}
