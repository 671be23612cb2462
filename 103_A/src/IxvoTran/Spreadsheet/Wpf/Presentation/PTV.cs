/*
 * Defines undo/redo nodes; ViewModelPropertyChange restores a stored value into a named property
 * through reflection, looking up public and non-public instance properties at each call. Undo
 * writes redoValue and Redo writes undoValue.
 */
using System.Reflection;

namespace IxvoTran.Spreadsheet.Wpf.Presentation
{
	/// <summary>
	/// Presentation re-do undo base class.
	/// </summary>
	abstract class CommandListNode
	{
		public abstract void Undo();
		public abstract void Redo();
	}

	/// <summary>
	/// A property value change in the view models re-do undo node.
	/// </summary>
	class ViewModelPropertyChange : CommandListNode
	{
		object obj;
		string propertyName;
		object undoValue;
		object redoValue;

		public ViewModelPropertyChange(object obj, string propertyName,
			object undoValue, object redoValue)
		{
			this.obj = obj;
			this.propertyName = propertyName;
			this.undoValue = undoValue;
			this.redoValue = redoValue;
		}

		public override void Undo()
		{
			PropertyInfo pi = obj.GetType().GetProperty(propertyName, BindingFlags.Public |
				BindingFlags.NonPublic | BindingFlags.Instance);

			// A property without a setter is left unchanged.
			if (pi.CanWrite)
				pi.SetValue(obj, redoValue, null);
		}

		public override void Redo()
		{
			PropertyInfo pi = obj.GetType().GetProperty(propertyName, BindingFlags.Public |
				BindingFlags.NonPublic | BindingFlags.Instance);

			if (pi.CanWrite)
				pi.SetValue(obj, undoValue, null);
		}
	}
}
