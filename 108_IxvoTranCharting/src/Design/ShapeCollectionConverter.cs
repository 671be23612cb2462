/*
 * Converts shape collections to and from a semicolon-separated string of one-letter shape codes,
 * and to an InstanceDescriptor that rebuilds the collection by passing that string to the
 * ShapeCollection string constructor. ConvertTo always builds the string first, then either
 * returns it or wraps it in the descriptor. GetProperties lists each element as a property named
 * Item0, Item1 and so on, and the nested descriptor reads and writes that element by its index.
 * Any value that is not a ShapeCollection is first wrapped through the IList constructor.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Text;
using System;
using IxvoTran.Charting;

namespace IxvoTran.Charting.Design
{
	/// <summary>
	/// Converts instances of ShapeCollections to InstanceDescriptors used during design time.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ShapeCollectionConverter : ExpandableObjectConverter
	{
		#region Constructor
		
		public ShapeCollectionConverter() : base()
		{
		}
		#endregion
		#region Methods

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
				return true;
			
			return base.CanConvertFrom(context, t);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(InstanceDescriptor) || 
				destType == typeof(string)) 
			{
				return true;
			}

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			if (value is string)
				return new ShapeCollection(value as string);

			return base.ConvertFrom(context, info, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo info, object value, Type destType)
		{
			// An IList of any other type is wrapped so the loop below can read the elements as
			// Shape values through the ShapeCollection indexer.
			ShapeCollection new_value = value as ShapeCollection;
			if (new_value == null)
				new_value = new ShapeCollection(value as IList);

			// First goal is to make a string out of the collection
			StringBuilder attGenerator = new StringBuilder();

			// Add attribute-value pairs
			for (int i = 0; i < new_value.Count - 1; i++)
				attGenerator.Append(ConvertShape(new_value[i])).Append("; ");

			// Add the last pair
			if (new_value.Count > 0)
				attGenerator.Append(ConvertShape(new_value[new_value.Count - 1]));
			
			// We're done. Return the string
			if (destType == typeof(string))
				return attGenerator.ToString();

			// Otherwise we need to return an InstanceDescriptor that is able to construct a valid ShapeCollection instance
			if (destType == typeof(InstanceDescriptor))
			{
				ConstructorInfo ci = typeof(ShapeCollection).GetConstructor(new Type[] { typeof(string) });
				return new InstanceDescriptor(ci, new object[] { attGenerator.ToString() }, true);
			}

			return base.ConvertTo(context, info, value, destType);
		}

		/// <summary>
		/// Maps Ellipse, Triangle and Square to E, T and S; NoShape and any other value give N. For
		/// example, Ellipse, Triangle, Square become "E; T; S", and an empty collection becomes "".
		/// </summary>
		private string ConvertShape(Shape shape)
		{
			if (shape == Shape.NoShape)
				return "N";
			if (shape == Shape.Ellipse)
				return "E";
			if (shape == Shape.Triangle)
				return "T";
			if (shape == Shape.Square)
				return "S";
			return "N";
		}
		#endregion

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			ShapeCollection newValue = value as ShapeCollection;
			if (newValue == null)
				newValue = new ShapeCollection(value as IList);

			// Create a PropertyDescriptorCollection
			PropertyDescriptor[] pds = null;
			// With no elements pds stays null and is passed to the collection constructor as is.
			if (newValue.Count > 0)
			{
				pds = new PropertyDescriptor[newValue.Count];
				for  (int i = 0; i < newValue.Count; ++i)
				{
					object props = newValue[i];
					// Each descriptor keeps only the index i, so it reads the element at call time
					// rather than holding the shape object.
					pds[i] = new ShapePropertyDescriptor(i, typeof(ShapeCollection), "Item" + i.ToString(), typeof(Shape)); 
				}
			}
		
			return new PropertyDescriptorCollection(pds);
		}
		#region ShapePropertyDescriptor class
		// This class describes a single shape property descriptor 
		
		protected class ShapePropertyDescriptor : SimplePropertyDescriptor
		{
			#region Members
			/// <summary>
			/// Position of the element that this descriptor reads and writes.
			/// </summary>
			int m_index;
			#endregion
			#region Constructor

			public ShapePropertyDescriptor(int index, Type componentType, string name, Type propertyType) : base(componentType, name, propertyType)
			{
				m_index = index;
			}
			#endregion
			#region Methods
			public override object GetValue(object component)
			{
				ShapeCollection series = component as ShapeCollection;
				if (series == null)
					series = new ShapeCollection(component as IList);

				// Indexes outside 0 to Count - 1 return null instead of throwing.
				if (series != null && m_index >= 0)
				{
					if (m_index < series.Count)
						return series[m_index];
				}
				return null;
			}

			public override void SetValue(object component, object value)
			{
				try
				{
					// An exact ShapeCollection gets a typed Shape store. Any other component is
					// treated as an IList and gets the raw value. An exception from the cast or
					// the index is caught, and then OnValueChanged is not raised.
					if (component.GetType() == typeof(ShapeCollection))
						((ShapeCollection)component)[m_index] = (Shape)value;
					else
						((IList)component)[m_index] = value;
					OnValueChanged(component, EventArgs.Empty);
				}
				catch (Exception) {}
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Returns true, so every item is serialized whether or not it was changed.
				return true;
			}
			#endregion
			#region Properties
			public override AttributeCollection Attributes
			{
				get
				{
					return new AttributeCollection(new RefreshPropertiesAttribute(RefreshProperties.Repaint));
				}
			}

			public override bool DesignTimeOnly
			{
				get
				{
					return true;
				}
			}

			public override string Category
			{
				get
				{
					return "Data";
				}
			}
			#endregion
		}
		#endregion
	}
}
