/*
 * Property-change event arguments that also carry a read-only RequiresPrepare flag, fixed once at
 * construction.
 */
namespace IxvoTran.Diagramming.Wpf {
    internal class PreparePropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs {
        private bool requiresPrepare;

        /// <summary>
        /// Chains to the two-argument constructor with false, so callers that omit the flag get
        /// RequiresPrepare false.
        /// </summary>
        public PreparePropertyChangedEventArgs(string propertyName) : this(propertyName, false) { }

        public PreparePropertyChangedEventArgs(string propertyName, bool requiresPrepare) : base(propertyName) {
            this.requiresPrepare = requiresPrepare;
        }

        public bool RequiresPrepare {
            get { return requiresPrepare; }
        }
    }
}
