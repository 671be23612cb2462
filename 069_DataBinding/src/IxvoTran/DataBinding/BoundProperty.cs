/*
 * Holds one binding from a source member to a target member, with a PropertyType and an optional
 * many-to-many table, and lets the designer write it out as code. BoundPropertyConverter turns an
 * instance into an InstanceDescriptor for the public four-argument constructor, so generated code
 * rebuilds the binding from those four values; the internal tracker is not passed, and the rebuilt
 * instance has a null tracker.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using IxvoTran.DataBinding;

namespace IxvoTran.DataBinding
{
	/// <summary>
	/// The designer serializer uses this converter to turn each instance into a constructor call.
	/// </summary>
	[TypeConverter(typeof(BoundPropertyConverter))]
	public class BoundProperty
	{
		public BoundProperty(string sourceMember, 
			string targetMember, PropertyType propertyType)
		{
			_sourceMember = sourceMember;
			_targetMember = targetMember;
			_propertyType = propertyType;
			// An empty string, not null, marks a binding with no many-to-many table; the converter
			// writes it out as it is.
			_manyToManyTable = "";
			_tracker = null;
		}

		public BoundProperty(string sourceMember, 
			string targetMember, 
			PropertyType propertyType,
			string manyToManyTable)
		{
			_sourceMember = sourceMember;
			_targetMember = targetMember;
			_propertyType = propertyType;
			_manyToManyTable = manyToManyTable;
			_tracker = null;
		}

		/// <summary>
		/// Attaches a tracker inside the assembly; designer code cannot rebuild this form, because
		/// it only calls the four-argument constructor.
		/// </summary>
		internal BoundProperty(string sourceMember, 
			string targetMember, 
			PropertyType propertyType,
			DataSourceTracker tracker)
		{
			_sourceMember = sourceMember;
			_targetMember = targetMember;
			_propertyType = propertyType;
			_manyToManyTable = "";
			_tracker = tracker;
		}

		public string SourceMember
		{
			get
			{
				return _sourceMember;
			}
			set
			{
				_sourceMember = value;
			}
		}

		public string TargetMember
		{
			get
			{
				return _targetMember;
			}
			set
			{
				_targetMember = value;
			}
		}

		public PropertyType PropertyType
		{
			get
			{
				return _propertyType;
			}
			set
			{
				_propertyType = value;
			}
		}

		public string ManyToManyTable
		{
			get
			{
				return _manyToManyTable;
			}
			set
			{
				_manyToManyTable = value;
			}
		}

		internal DataSourceTracker Tracker
		{
			get
			{
				return _tracker;
			}
			set
			{
				_tracker = value;
			}
		}

		/// <summary>
		/// These initializers run before every constructor body, and each constructor then
		/// overwrites all five fields.
		/// </summary>
		private string _sourceMember = "";
		private string _targetMember = "";
		private PropertyType _propertyType = PropertyType.Value;
		private string _manyToManyTable = "";
		private DataSourceTracker _tracker = null;
	}
}

internal class  BoundPropertyConverter : TypeConverter
{
	public BoundPropertyConverter()
	{
	}

	public override bool CanConvertTo(
		ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == 
			typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
		{
			// We can always dereference to InstaceDescriptor
			return true;
		}
		return base.CanConvertTo(context, destinationType);
	}
	
	public override object ConvertTo(ITypeDescriptorContext context,
		System.Globalization.CultureInfo culture, 
		object value, Type destinationType)
	{
		if (destinationType == 
			typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
		{
			// We can always dereference to InstaceDescriptor
			if (value is BoundProperty)
			{
				BoundProperty bp = value as BoundProperty;
				// Looks up the (string, string, PropertyType, string) constructor; its parameter
				// order must match the argument array below.
				ConstructorInfo constructorInfo =
					typeof(BoundProperty).GetConstructor(
					new Type[] {
									typeof(string),
									typeof(string),
									typeof(PropertyType),
									typeof(string)});

				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
					constructorInfo, 
					new object[] { 
									 bp.SourceMember, 
									 bp.TargetMember,
									 bp.PropertyType,
									 bp.ManyToManyTable});
			}
		}
		// Values that are not a BoundProperty, and other destination types, go to the base
		// converter.
		return base.ConvertTo(context, culture, value, destinationType);
	}
}
