/*
 * Records reversible changes. ReversibleChange pairs Undo with Redo. PropertyChangeCommand keeps a
 * target object, a property name and the values before and after, and writes one or the other back
 * through reflection.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	abstract class ReversibleChange
	{
		public abstract void Undo();
		public abstract void Redo();
	}

	class PropertyChangeCommand : ReversibleChange
	{
		private object obj;
		private string property;
		private object oldValue;
		private object newValue;

		public PropertyChangeCommand(object obj, string property, object oldValue, object newValue)
		{
			this.obj = obj;
			this.property = property;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public override void Undo()
		{
			// The lookup also finds non-public instance properties. A property without a setter is
			// left unchanged.
			var pi = obj.GetType().GetProperty(property,
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.Instance);
			if (pi.CanWrite)
				pi.SetValue(obj, oldValue, null);
		}

		public override void Redo()
		{
			var pi = obj.GetType().GetProperty(property,
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.Instance);
			if (pi.CanWrite)
				pi.SetValue(obj, newValue, null);
		}
	}
}
