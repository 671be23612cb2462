using System;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Keeps a reference to an event handler.
    /// </summary>
    class HandlerReference
    {
        /// <summary>
        /// Gets or sets a reference to an event handler.
        /// </summary>
        /// <value>A delegate or <see langword="null" />.</value>
        internal EventHandler Handler { get; set; }
    }
}
