/*
 * SerializationTypeBinder resolves a type name and an assembly name during binary deserialization,
 * trying in turn an exact full-name match among loaded assemblies, Assembly.Load, and a short-name
 * match. Dimension is a width and height pair, each with its own MeasureUnit. Constructors that
 * take no units use Document. Equals compares values within 0.00001 together with both units,
 * while == compares the values only. Add, Subtract and the conversions work on the raw numbers and
 * drop or reset the units.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using IxvoTran.Drawing;
using System.Globalization;

sealed class SerializationTypeBinder : SerializationBinder
{
	/// <summary>
	/// Tries an already loaded assembly with the exact full name, then Assembly.Load, then a loaded
	/// assembly that matches the short name only; returns null when none yields the type.
	/// </summary>
	public override Type BindToType(string assemblyName, string typeName)
	{
		Assembly loaded = GetAssemblyFromAppDomain(assemblyName);
		if (loaded != null)
			return loaded.GetType(typeName, false);

		// A failed load is swallowed so that the short-name search still runs.
		try
		{
			Assembly assembly = Assembly.Load(assemblyName);

			if (assembly != null)
				return assembly.GetType(typeName, false);
		}
		catch (System.Exception)
		{
		}

		string assemblyShortName =
			assemblyName.Split(new char[] { ',' })[0];

		Type result = GetTypeFromAssemblies(typeName, assemblyShortName);
		return result;
	}

	/// <summary>
	/// The first assembly whose short name matches ends the search, even when the type is not in
	/// it, and null is then returned.
	/// </summary>
	public static Type GetTypeFromAssemblies(string typeName,
		string assemblyShortName)
	{
		Assembly[] assemblies =
			AppDomain.CurrentDomain.GetAssemblies();

		foreach (Assembly assembly in assemblies)
		{
			if (assembly.GetName().Name == assemblyShortName)
			{
				Type typeToDeserialize = assembly.GetType(typeName, false);
				return typeToDeserialize;
			}
		}

		return null;
	}

	/// <summary>
	/// Requires an exact ordinal match on the full display name, including version, culture and key
	/// token.
	/// </summary>
	public static Assembly GetAssemblyFromAppDomain(string assemblyFullName)
	{
		Assembly[] assemblies =
			AppDomain.CurrentDomain.GetAssemblies();

		foreach (Assembly assembly in assemblies)
		{
			if (assembly.FullName == assemblyFullName)
			{
				return assembly;
			}
		}

		return null;
	}
}

namespace IxvoTran.Reporting
{
	/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="Rdlc"]/*'/>
	[Serializable]
	[System.ComponentModel.TypeConverter(typeof(DimensionConverter))]
	public struct Dimension
	{
		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionEmpty"]/*'/> 
		public static readonly Dimension Empty;
		/// <summary>
		/// Width and height are stored as raw numbers, each paired with its own unit.
		/// </summary>
		private float width;
		private MeasureUnit widthUnit;
		private float height;
		private MeasureUnit heightUnit;

		static Dimension()
		{
			Empty = new Dimension();
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="Dimension_ctor1"]/*'/>
		public Dimension(Dimension size)
		{
			this.width = size.width;
			this.widthUnit = size.widthUnit;

			this.height = size.height;
			this.heightUnit = size.heightUnit;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="Dimension_ctor2"]/*'/>
		public Dimension(Location location)
		{
			this.width = location.X;
			this.widthUnit = MeasureUnit.Document;

			this.height = location.Y;
			this.heightUnit = MeasureUnit.Document;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="Dimension_ctor3"]/*'/>
		public Dimension(float width, float height)
		{
			this.width = width;
			this.widthUnit = MeasureUnit.Document;

			this.height = height;
			this.heightUnit = MeasureUnit.Document;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="Dimension_ctor4"]/*'/>
		public Dimension(float width, MeasureUnit widthUnit,
			float height, MeasureUnit heightUnit)
		{
			this.width = width;
			this.widthUnit = widthUnit;

			this.height = height;
			this.heightUnit = heightUnit;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionEquals"]/*'/> 
		public override bool Equals(object obj)
		{
			if (!(obj is Dimension))
				return false;

			Dimension dimension = (Dimension)obj;

			// Two values count as equal when their widths and heights each differ by less than
			// 0.00001 and both pairs of units match.
			if (Math.Abs(dimension.Width - width) < 0.00001
				&& Math.Abs(dimension.Height - height) < 0.00001
				&& dimension.WidthUnit == widthUnit
				&& dimension.HeightUnit == heightUnit
				&& dimension.GetType().Equals(GetType()))
			{
				return true;
			}

			return false;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionGetHashCode"]/*'/> 
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionToString"]/*'/> 
		public override string ToString()
		{
			// Uses the DimensionConverter given by the TypeConverter attribute. Only when no such
			// converter is available does it fall back to the current-culture format, where the
			// doubled braces give literal ones, as in "{Width=2.5, Height=1}".
			var converter = System.ComponentModel.TypeDescriptor.GetConverter(this) as DimensionConverter;
			if (converter != null)
			{
				if (converter.CanConvertTo(typeof(string)))
				{
					return converter.ConvertTo(this, typeof(string)) as string;
				}
			}

			return String.Format(CultureInfo.CurrentCulture, "{{Width={0}, Height={1}}}", this.width, this.height);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionOperatorAdd"]/*'/> 
		public static Dimension operator +(Dimension dimension1, Dimension dimension2)
		{
			return Dimension.Add(dimension1, dimension2);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionOperatorSubtract"]/*'/> 
		public static Dimension operator -(Dimension dimension1, Dimension dimension2)
		{
			return Dimension.Subtract(dimension1, dimension2);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionOperatorEquality"]/*'/> 
		public static bool operator ==(Dimension dimension1, Dimension dimension2)
		{
			// Units are ignored here, so 10 Percent and 10 Document are == but not Equals.
			return Math.Abs(dimension1.Width - dimension2.Width) < 0.00001 &&
				Math.Abs(dimension1.Height - dimension2.Height) < 0.00001;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionOperatorInequality"]/*'/> 
		public static bool operator !=(Dimension dimension1, Dimension dimension2)
		{
			return !(dimension1 == dimension2);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionAdd"]/*'/> 
		public static Dimension Add(Dimension dimension1, Dimension dimension2)
		{
			// Adds raw numbers, and the result always uses Document units; for example, (10
			// Percent, 5) plus (2, 3) gives (12, 8) in Document units.
			return new Dimension(dimension1.Width + dimension2.Width,
				dimension1.Height + dimension2.Height);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionSubtract"]/*'/> 
		public static Dimension Subtract(Dimension dimension1, Dimension dimension2)
		{
			return new Dimension(dimension1.Width - dimension2.Width,
				dimension1.Height - dimension2.Height);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionOperatorLocation"]/*'/> 
		public static explicit operator Location(Dimension size)
		{
			// Units are dropped; only the width and height values are carried over.
			return new Location(size.Width, size.Height);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionOperatorSizeF"]/*'/> 
		public static implicit operator System.Drawing.SizeF(Dimension size)
		{
			return new System.Drawing.SizeF(size.Width, size.Height);
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionToLocation"]/*'/> 
		public Location ToLocation()
		{
			return (Location)this;
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionIsEmpty"]/*'/> 
		[System.ComponentModel.Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// Exact zero checks on both values, regardless of units.
				return (width == 0f && height == 0f);
			}
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionWidth"]/*'/> 
		[System.ComponentModel.Description("The horizontal component of this Dimension.")]
		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionWidthUnit"]/*'/> 
		[System.ComponentModel.Description("The horizontal units of measure of this Dimension.")]
		[System.ComponentModel.DefaultValue(typeof(MeasureUnit), "Document")]
		public MeasureUnit WidthUnit
		{
			get { return widthUnit; }
			set { widthUnit = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionHeight"]/*'/> 
		[System.ComponentModel.Description("The vertical component of this Dimension.")]
		public float Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <include file='Documentation/IxvoTran.Reporting.xml' path='Documentation/Members[@name="DimensionHeightUnit"]/*'/> 
		[System.ComponentModel.Description("The vertical units of measure of this Dimension.")]
		[System.ComponentModel.DefaultValue(typeof(MeasureUnit), "Document")]
		public MeasureUnit HeightUnit
		{
			get { return heightUnit; }
			set { heightUnit = value; }
		}
	}
}
