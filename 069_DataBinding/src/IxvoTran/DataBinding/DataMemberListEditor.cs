/*
 * Edits a data-member string in a drop-down by using the Windows Forms designer's binding picker,
 * which is found by type name through reflection. The property's name up to "Member", plus
 * "Source", names the sibling data-source property whose value the picker browses. The current
 * string is wrapped in a DesignBinding and passed to the picker's Pick method, and the chosen
 * binding's DataMember is returned. Any lookup that fails returns the original value untouched.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;

namespace IxvoTran.DataBinding
{
	internal class DataMemberListEditor : UITypeEditor
	{
		/// <summary>
		/// The picker is created on the first edit and reused by later edits through this editor
		/// instance.
		/// </summary>
		private object _picker;

		public DataMemberListEditor()
		{ 
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (provider != null && context.Instance != null)
			{
				int b = context.PropertyDescriptor.Name.IndexOf("Member");
				if (b == -1)
					return value;

				// find the corresponding Source property
				// e.g. for ContactsDataMemberMap, get ContactsDataSource
				string sourcePropName = context.PropertyDescriptor.Name.Substring(0, b) + "Source";
				PropertyDescriptor sourcePropDescr =
					TypeDescriptor.GetProperties(context.Instance)[sourcePropName];

				if (sourcePropDescr == null)
					return value;

				// get a reference to the internal pick form
				Type pickerType = Type.GetType("System.Windows.Forms.Design.DesignBindingPicker, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				if (pickerType == null)
					return value;

				if (_picker == null)
				{
					ConstructorInfo pickerCtor =
						pickerType.GetConstructor(Type.EmptyTypes);

					if (pickerCtor == null)
						return value;

					_picker = pickerCtor.Invoke(null);
				}

				object dataSource = sourcePropDescr.GetValue(context.Instance);

				// prepare a DesignBinding object with the current Member value
				object initial = null;
				Type dbType = Type.GetType("System.Windows.Forms.Design.DesignBinding, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
				if (dbType == null)
					return value;

				ConstructorInfo dbCtor = dbType.GetConstructor(
					new Type[] { typeof(object), typeof(string) });
				if (dbCtor == null)
					return value;

				// The cast requires the current value to be a string or null.
				initial = dbCtor.Invoke(new object[] { dataSource, (string)value }); 

				MethodInfo pickMethod = pickerType.GetMethod("Pick",
					new Type[]{
						typeof(ITypeDescriptorContext),
						typeof(IServiceProvider),
						typeof(bool),
						typeof(bool),
						typeof(bool),
						typeof(object),
						typeof(string),
						dbType
					});

				if (pickMethod == null)
					return value;

				// show the internal pick form by calling reflected method
				initial = pickMethod.Invoke(_picker,
					new object[]{
						context,
						provider,
						false,  // multipleSelection
						true,	// selectListMember
						true,	// allowUnknown
						dataSource,
						String.Empty,
						initial
					});

				// extract the DataMember from the selected DesignBinding object
				if (dataSource != null && initial != null)
				{
					// The value is replaced only when a data source exists and the picker returned
					// a binding; otherwise the value passed in is kept.
					PropertyInfo dbDataMemberProp = dbType.GetProperty("DataMember");
					if (dbDataMemberProp == null)
						return value;

					value = dbDataMemberProp.GetValue(initial, null);
					// A null DataMember becomes an empty string, so this branch always stores a
					// string.
					if (value == null)
						value = "";
				} 
			}

			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The drop-down style is returned regardless of the context.
			return UITypeEditorEditStyle.DropDown;
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return true;
			}
		}
	}
}
