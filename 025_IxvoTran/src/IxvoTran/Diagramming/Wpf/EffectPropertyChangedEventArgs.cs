/*
 * Property-change event arguments that also carry a flag telling listeners whether the changed
 * property requires a prepare step.
 */
using System.ComponentModel;

namespace IxvoTran.Diagramming.Wpf
{
	class EffectPropertyChangedEventArgs : PropertyChangedEventArgs
	{
		private readonly bool requiresPrepare;

		/// <summary>
		/// The flag defaults to false here.
		/// </summary>
		public EffectPropertyChangedEventArgs (string propertyName)
			: this(propertyName, false)
		{			
		}

		public EffectPropertyChangedEventArgs (string propertyName, bool requiresPrepare)
			: base(propertyName)
		{
			this.requiresPrepare = requiresPrepare;
		}

		public bool RequiresPrepare
		{
			get { return requiresPrepare; }
		}
	}
}
