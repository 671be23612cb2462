/*
 * Carries one change of a property: the property plus its value before and after. StyleProperty
 * passes the same object as both values when only a contained collection or item changed.
 */
#nullable disable

namespace IxvoTran.Diagramming
{
	internal class PropertyChangeArgs
	{
		public PropertyChangeArgs (IProperty property, object oldValue, object newValue)
		{
			this.property = property;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}
		
		public IProperty Property
		{
			get
			{
				return property;
			}
		}
		
		public object OldValue
		{
			get
			{
				return oldValue;
			}
		}
		
		public object NewValue
		{
			get
			{
				return newValue;
			}
		}
		private IProperty property;
		private object oldValue;
		private object newValue;
	}
}
