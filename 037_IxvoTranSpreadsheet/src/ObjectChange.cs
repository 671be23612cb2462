/*
 * Represents undoable edits as objects that can be applied to set a new state and reverted to
 * restore the old one. PropertyChange does this through reflection on a named instance property,
 * public or not. AutoFilterChange passes its stored state objects to the worksheet's
 * RestoreAutoFilter.
 */
namespace IxvoTran.Spreadsheet
{
	internal abstract class ObjectChange
	{
		public abstract void Apply();
		public abstract void Revert();
	}

	internal class PropertyChange : ObjectChange
	{
		object target;
		string propName;
		object oldValue;
		object newValue;

		public PropertyChange(object target, string propertyName, object oldValue, object newValue)
		{
			this.target = target;
			this.propName = propertyName;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public override void Apply()
		{
			// The lookup includes non-public instance properties, so a change can also target
			// private or internal properties.
			System.Reflection.PropertyInfo pInfo = target.GetType().GetProperty(
				this.propName,
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.NonPublic);
			// If the property has no setter it is skipped silently, so Apply and Revert then do
			// nothing.
			if (pInfo.CanWrite)
				pInfo.SetValue(target, newValue, null);
		}

		public override void Revert()
		{
			System.Reflection.PropertyInfo pInfo = target.GetType().GetProperty(
				this.propName,
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.NonPublic);
			if (pInfo.CanWrite)
				pInfo.SetValue(target, oldValue, null);
		}
	}

	internal class AutoFilterChange : ObjectChange
	{
		Worksheet worksheet;
		object oldState;
		object newState;

		public AutoFilterChange(Worksheet worksheet, object oldState, object newState)
		{
			this.worksheet = worksheet;
			this.oldState = oldState;
			this.newState = newState;
		}

		public override void Apply()
		{
			worksheet.RestoreAutoFilter(newState);
		}

		public override void Revert()
		{
			worksheet.RestoreAutoFilter(oldState);
		}
	}
}
