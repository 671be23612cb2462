using System;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Provides information about reference expanded event.
    /// </summary>
    internal class ReferenceExpandedEventArgs : EventArgs
    {
        Resource reference;

        /// <summary>
        /// Creates a new instance of the ReferenceExpandedEventArgs class.
        /// </summary>
        public ReferenceExpandedEventArgs(Resource reference)
        {
            this.reference = reference;
        }

        /// <summary>
        /// Gets the reference being expanded.
        /// </summary>
        public Resource Resource
        {
            get { return reference; } 
        }
    }
}
