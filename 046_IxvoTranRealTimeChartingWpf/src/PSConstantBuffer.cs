/*
 * Pairs an orientation int with a dash-length float; the 16-byte size constant covers these 8
 * bytes padded to a 16-byte multiple.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using SharpDX;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Pack = 16)]
  public struct PSConstantBuffer
  {
    public const int LAYOUT_SIZE_BYTES = 16;

    public int lineOrientation;
    public float dashLength;
  };
}
