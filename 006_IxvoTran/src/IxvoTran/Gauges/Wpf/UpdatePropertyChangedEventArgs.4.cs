/*
 * Property-change event arguments that also carry a flag saying whether the change needs an
 * update, set once when created and true by default when only the name is given.
 */
namespace IxvoTran.Gauges.Wpf
{
    using System.ComponentModel;
    
    
    internal class UpdatePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private bool requiresUpdate;
        public UpdatePropertyChangedEventArgs(string propertyName) : 
                this(propertyName, true)
        {
        }
        
        /// <summary>
        /// Pass false to report a change that needs no update.
        /// </summary>
        public UpdatePropertyChangedEventArgs(string propertyName, bool requiresUpdate) : 
                base(propertyName)
        {
            this.requiresUpdate = requiresUpdate;
        }
        
        public bool RequiresUpdate
        {
            get
            {
                return requiresUpdate;
            }
        }
    }
}
