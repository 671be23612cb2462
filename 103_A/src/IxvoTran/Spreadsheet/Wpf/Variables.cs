/*
 * Records one property assignment so it can be replayed or undone. PropertyChange stores a target,
 * a property name and both values; Apply and Revert look the property up by reflection on each
 * call and write the new or old value.
 */
using System;
using System.Reflection;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal abstract class ObjectChange
	{
		public abstract void Apply();
		public abstract void Revert();
	}

	internal class PropertyChange : ObjectChange
	{
		private Object target;
		private String propertyName;
		private Object oldValue;
		private Object newValue;

		public PropertyChange(Object target, String propertyName, Object oldValue, Object newValue)
		{
			this.target = target;
			this.propertyName = propertyName;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public override void Apply()
		{
			PropertyInfo p = target.GetType().GetProperty(
				propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Public and non-public instance properties both match, and a read-only property is
			// skipped without error.
			if (p.CanWrite)
				p.SetValue(target, newValue, null);
		}

		public override void Revert()
		{
			PropertyInfo p = target.GetType().GetProperty(
				propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (p.CanWrite)
				p.SetValue(target, oldValue, null);
		}
	}
}
