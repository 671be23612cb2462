namespace IxvoTran.Diagramming.Wpf
{
    using System.ComponentModel;

    #region Classes

    /// <summary>
    /// Derives from PropertyChangedEventArgs so it can pass through ordinary PropertyChanged
    /// handlers. A receiver has to test for this type to read RequiresPrepare, since plain
    /// PropertyChangedEventArgs carry no such flag.
    /// </summary>
    internal class DiagramPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        #region Fields (1) 

        /// <summary>
        /// Whether the control should be prepared before redraw.
        /// </summary>
        private bool requiresPrepare;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Initializes an instance of the <see cref="DiagramPropertyChangedEventArgs">DiagramPropertyChangedEventArgs</see> class
        /// that does not require preparing the control.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        public DiagramPropertyChangedEventArgs(string propertyName)
            : this(propertyName, false)
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="DiagramPropertyChangedEventArgs">DiagramPropertyChangedEventArgs</see> class.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        /// <param name="requiresPrepare">Whether the control should be prepared before redraw.</param>
        public DiagramPropertyChangedEventArgs(string propertyName, bool requiresPrepare)
            : base(propertyName)
        {
            // The flag is assigned only here, so it stays fixed for the life of the instance.
            this.requiresPrepare = requiresPrepare;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets if the Prepare() method should be called before updating.
        /// </summary>
        public bool RequiresPrepare
        {
            get
            {
                return requiresPrepare;
            }
        }

        #endregion Properties 
    }

    #endregion Classes
}
