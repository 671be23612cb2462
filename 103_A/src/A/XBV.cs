namespace A
{
    /// <summary>
    /// Holds a horizontal and a vertical offset.
    /// </summary>
    class XBV<T0>
    {
        public XBV()
        {
        }
        public XBV(T0 dx, T0 dy)
        {
            DX = dx;
            DY = dy;
        }

        public T0 DX { get; set; }
        public T0 DY { get; set; }
    }
}
