/*
 * Holds a horizontal offset DX and a vertical offset DY of any type.
 */
namespace A
{
    class CopyOffset<T0>
    {
        public CopyOffset()
        {
        }
        public CopyOffset(T0 dx, T0 dy)
        {
            DX = dx;
            DY = dy;
        }

        public T0 DX { get; set; }
        public T0 DY { get; set; }
    }
}
