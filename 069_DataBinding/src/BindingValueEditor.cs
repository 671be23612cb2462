/*
 * A drop-down editor for properties whose name contains "CollectionName": it reads the sibling
 * property named with that text replaced by "Collection", wraps its value and the current string
 * in an object whose type is looked up by name in the Windows Forms design assembly, and passes
 * that to an EditCollection method called by reflection on a cached helper. The returned object's
 * Alias becomes the new value. Each failed lookup along the way returns the value unchanged.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;

internal class BindingValueEditor : UITypeEditor
{
	private object _lstBox;

	public BindingValueEditor()
		: base()
	{
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		if (provider == null)
			return value;

		if (context.Instance != null)
		{
			// For a property named "ItemsCollectionName", IndexOf gives 5, so the sibling looked
			// up is "ItemsCollection"; only the first occurrence counts.
			int baseLen = context.PropertyDescriptor.Name.IndexOf("CollectionName");
			if (baseLen == -1)
				return value;

			string baseName = context.PropertyDescriptor.Name.Substring(0, baseLen) + "Collection";
			PropertyDescriptor baseProp = (PropertyDescriptor)TypeDescriptor.GetProperties(context.Instance)[baseName];
			if (baseProp == null)
				return value;

			Type listType = typeof(ControlDesigner).Assembly.GetType("System.Windows.Forms.Design.ListBoxDesigner+ListBoxUI");
			if (listType == null)
				return value;

			// The helper is created once per editor instance and reused on later edits.
			if (_lstBox == null)
			{
				ConstructorInfo lstBoxCtor = listType.GetConstructor(Type.EmptyTypes);
				if (lstBoxCtor == null)
					return value;

				_lstBox = lstBoxCtor.Invoke(null);
			}

			object boundObject = baseProp.GetValue(context.Instance);
			object boundValue = null;
			Type snapDatatype = typeof(ControlDesigner).Assembly.GetType("System.Windows.Forms.Design.ListControlStringCollectionEditor+ListControlConnection");
			if (snapDatatype == null)
				return value;

			ConstructorInfo snapCtor = snapDatatype.GetConstructor(new Type[] { typeof(object), typeof(string) });
			if (snapCtor == null)
				return value;

			// The current value must be a string or null; any other type makes this cast throw.
			boundValue = snapCtor.Invoke(new object[] { boundObject, (string)value });
			MethodInfo editCollMethod = listType.GetMethod("EditCollection",
				new Type[] { typeof(ITypeDescriptorContext), typeof(IServiceProvider), typeof(bool),
					typeof(bool), typeof(bool), typeof(object), typeof(string), snapDatatype });
			if (editCollMethod == null)
				return value;

			boundValue = editCollMethod.Invoke(_lstBox, new object[] { context, provider, false,
					true, true, boundObject, string.Empty, boundValue });

			if (boundObject != null && boundValue != null)
			{
				PropertyInfo bvAlias = snapDatatype.GetProperty("Alias");
				if (bvAlias == null)
					return value;

				// A null Alias is turned into an empty string, so this branch never returns null.
				value = bvAlias.GetValue(boundValue, null);
				if (value == null)
					value = "";
			}
		}
		return value;
	}

	public override bool IsDropDownResizable
	{
		get { return true; }
	}

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.DropDown;
	}
}
