/*
 * Extends a standard property-change notification with a read-only flag, fixed at construction,
 * telling listeners whether the change affects layout.
 */
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	internal class EffectPropertyChangedEventArgs : PropertyChangedEventArgs
	{
		/// <summary>
		/// Defaults the layout flag to false.
		/// </summary>
		public EffectPropertyChangedEventArgs(string propertyName) : this(propertyName, false) { }
		
		public EffectPropertyChangedEventArgs(string propertyName, bool affectsLayout) : base(propertyName)
		{
			this.affectsLayout = affectsLayout;
		}

		public bool AffectsLayout
		{
			get { return affectsLayout; }
		}

		private bool affectsLayout;
	}
}
