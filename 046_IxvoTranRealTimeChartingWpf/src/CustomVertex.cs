/*
 * A vertex of two Vector4 fields, 16 bytes each, matching its 32-byte size constant.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using SharpDX;

  public struct CustomVertex
  {
    public const int LAYOUT_SIZE_BYTES = 32;

    public Vector4 pt;
    public Vector4 color;
	};
}
