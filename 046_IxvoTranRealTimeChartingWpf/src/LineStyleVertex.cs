/*
 * A vertex of two Vector4 fields and one Vector2 (16 + 16 + 8), matching its 40-byte size
 * constant.
 */
namespace IxvoTran.RealTimeCharting.Wpf
{
  using SharpDX;

  public struct LineStyleVertex
  {
    public const int LAYOUT_SIZE_BYTES = 40;

    public Vector4 pt;
    public Vector4 color;
        public Vector2 length;
  };
}
