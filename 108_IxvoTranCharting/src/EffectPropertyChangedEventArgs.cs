using System.ComponentModel;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Property-change notification for effects that also says whether the change needs a full
	/// rebuild of rendering parameters or only a redraw.
	/// </summary>
	internal class EffectPropertyChangedEventArgs : PropertyChangedEventArgs
	{
		/// <summary>
		/// Fixed at construction; there is no setter, so a handler sees the same value the raiser
		/// chose.
		/// </summary>
		private bool requiresPrepare;

		/// <summary>
		/// Initializes a new instance of the IxvoTran.Charting.EffectPropertyChangedEventArgs class.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
        public EffectPropertyChangedEventArgs(string propertyName)
            : this(propertyName, false)
        {
        }

		/// <summary>
		/// Initializes a new instance of the IxvoTran.Charting.EffectPropertyChangedEventArgs class.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
        /// <param name="requiresPrepare">Value indicating whether the effect should rebuild its rendering parameters.</param>
        public EffectPropertyChangedEventArgs(string propertyName, bool requiresPrepare)
            : base(propertyName)
        {
            // The single-argument constructor passes false, so plain notifications never request a
            // rebuild.
            this.requiresPrepare = requiresPrepare;
        }

        /// <summary>
		/// Gets a value indicating whether the effect should rebuild its rendering parameters.
		/// </summary>
        public bool RequiresPrepare
        {
            get { return this.requiresPrepare; }
        }
	}
}
