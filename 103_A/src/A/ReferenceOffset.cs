namespace A
{
    /// <summary>
    /// Provides a generic object pair representation.
    /// </summary>
    /// <typeparam name="T0">First type.</typeparam>
    internal class ReferenceOffset<T0>
    {
        /// <summary>
        /// Stores the first generic value.
        /// </summary>
        private T0 dx;

        /// <summary>
        /// Stores the second generic value.
        /// </summary>
        private T0 dy;

        /// <summary>
        /// Constructs an empty instance.
        /// </summary>
        public ReferenceOffset()
        {
        }

        /// <summary>
        /// Overloaded constructor.
        /// </summary>
        public ReferenceOffset(T0 dx, T0 dy)
        {
            this.DX = dx;
            this.DY = dy;
        }

        /// <summary>
        /// Gets or sets the first value.
        /// </summary>
        public T0 DX
        {
            get
            {
                return this.dx;
            }
            set
            {
                this.dx = value;
            }
        }

        /// <summary>
        /// Gets or sets the second value.
        /// </summary>
        public T0 DY
        {
            get
            {
                return this.dy;
            }
            set
            {
                this.dy = value;
            }
        }
    }
}
