/*
 * Holds one 4x4 float matrix (64 bytes) and two four-float colors (16 bytes each), adding up to
 * the declared 96-byte size.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using SharpDX;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, Pack = 16)]
  public struct ChannelLineBuffer
  {
    public const int LAYOUT_SIZE_BYTES = 96;

    public Matrix channelLineMatrix;
		public Vector4 lineColorHistory;
    public Vector4 lineColorCurrent;
	};
}
