/*
 * A byte-packed pair of 32-bit unsigned integers, a numerator and a denominator, 8 bytes in all.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct UNSIGNED_RATIO
  {
    public uint uiNumerator;
    public uint uiDenominator;
  }
}
