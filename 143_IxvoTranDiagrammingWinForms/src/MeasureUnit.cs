/*
 * Models units of length for diagram coordinates, each storing its size in inches (amount = 1 /
 * unitsPerInch) plus a unit type and an optional conversion service. The predefined static units
 * register themselves by id in a shared dictionary from the private constructor as the static
 * fields initialize, which is what FromId and DefaultUnits read. The public constructors build
 * unregistered custom units with id -1. Convert rescales directly between units of the same type
 * and otherwise hands the pair to a service attached to either unit. Equality compares ids, or
 * type and amount when both units are custom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using IxvoTran.Common;
using IxvoTran.Common.WinForms;

namespace IxvoTran.Diagramming.WinForms
{
	/// <include file='Documentation.xml' path='doc/class[@name="MeasureUnit"]/*'/>
	[TypeConverter(typeof(MeasureUnitConverter))]
	public class MeasureUnit
	{
		/// <summary>
		/// Registry of predefined units keyed by id, created lazily and filled only by the private
		/// constructor; custom units are never added.
		/// </summary>
		private static Dictionary<int,MeasureUnit> FDefaults;

		private int id;
		private string name;
		private MeasureUnitType type;
		private double amount;
		private IMeasureUnitService service;
		private int standardDivisions;

		private MeasureUnit(
			int id,
			string name,
			MeasureUnitType type,
			double unitsPerInch,
			int standardDivisions)
			: this(id, name, type, unitsPerInch, standardDivisions, null)
		{
		}

		private MeasureUnit(
			int id,
			string name,
			MeasureUnitType type,
			double unitsPerInch,
			int standardDivisions,
			IMeasureUnitService service)
		{
			this.name = name;
			this.id = id;

			this.type = type;
			// Amount is inches per unit: Millimeter gets 1/25.4 and Point gets 1/72.
			this.amount = 1 / unitsPerInch;

			this.service = service;
			this.standardDivisions = standardDivisions;

			// Additions are serialized on the type object, and Dictionary.Add throws on a repeated
			// key, so each predefined id must be distinct.
			lock (typeof(MeasureUnit))
			{
				if (FDefaults == null)
					FDefaults = new Dictionary<int,MeasureUnit>();
				FDefaults.Add(id, this);
			}
		}

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.Millimeter"]/*'/>
		public static readonly MeasureUnit Millimeter =
			new MeasureUnit(6, "Millimeter", MeasureUnitType.World, 25.4, 10);

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.Inch"]/*'/>
		public static readonly MeasureUnit Inch =
			new MeasureUnit(4, "Inch", MeasureUnitType.World, 1, 8);

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.Point"]/*'/>
		public static readonly MeasureUnit Point =
			new MeasureUnit(3, "Point", MeasureUnitType.World, 72, 10);

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.Pixel"]/*'/>
		public static readonly MeasureUnit Pixel =
			new MeasureUnit(2, "Pixel", MeasureUnitType.View, 1.0, 10, new PixelMeasureUnitService());

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.Document"]/*'/>
		public static readonly MeasureUnit Document =
			new MeasureUnit(5, "Document", MeasureUnitType.World, 300, 10);

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.WpfPoint"]/*'/>
		public static readonly MeasureUnit WpfPoint =
			new MeasureUnit(7, "WPF Point", MeasureUnitType.World, 96, 10);

		/// <include file='Documentation.xml' path='doc/static[@name="MeasureUnit.Percent"]/*'/>
		public static readonly MeasureUnit Percent =
			new MeasureUnit(8, "Percent", MeasureUnitType.Percent, 1, 10, new PercentMeasureUnitService());

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.ToString"]/*'/>
		public override string ToString()
		{
			return name;
		}

		/// <include file='Documentation.xml' path='doc/class[@name="MeasureUnit"]/*'/>
		public override int GetHashCode()
		{
			// Custom units all share id -1, so the hash also mixes in type and amount, which
			// matches what Compare checks for them.
			return id ^ type.GetHashCode() ^ amount.GetHashCode();
		}

		/// <include file='Documentation.xml' path='doc/class[@name="MeasureUnit"]/*'/>
		public override bool Equals(object obj)
		{
			// A non-MeasureUnit argument becomes null here, and Compare returns false because this
			// is never null.
			return this == obj as MeasureUnit;
		}

		private static bool Compare(MeasureUnit a, MeasureUnit b)
		{
			if (ReferenceEquals(a, b))
				return true;

			if (!ReferenceEquals(a, null) && !ReferenceEquals(b, null))
			{
				// Two custom units are equal only with the same type and exactly the same amount;
				// a custom unit never equals a predefined one, even with an identical amount.
				if (a.id == -1 && b.id == -1)
				{
					if (a.type != b.type)
						return false;
					return a.amount == b.amount;
				}
				return a.id == b.id;
			}

			return false;
		}

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.op_Equality"]/*'/>
		public static bool operator ==(MeasureUnit a, MeasureUnit b)
		{
			return Compare(a, b);
		}

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.op_Inequality"]/*'/>
		public static bool operator !=(MeasureUnit a, MeasureUnit b)
		{
			return !(a == b);
		}

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.Convert.DiagramView"]/*'/>
		public double Convert(
			double value,
			MeasureUnit targetUnit,
			DiagramView view)
		{
			return Convert(value, targetUnit, view, Orientation.Horizontal);
		}

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.Convert.Orientation"]/*'/>
		internal double Convert(
			double value,
			MeasureUnit targetUnit,
			DiagramView view, Orientation orientation)
		{
			// The same type converts by the amount ratio, ignoring view and orientation: Inch to
			// Point gives scale 1 / (1/72) = 72, so 2 inches becomes 144 points.
			if (this.type == targetUnit.type)
			{
				double scale = this.amount / targetUnit.amount;
				return scale * value;
			}

			// The source's service is tried first; otherwise the target's service is asked with
			// the pair reversed and applies BackConvert.
			if (this.service != null && this.service.CanHandle(this, targetUnit))
				return service.Convert(this, targetUnit, value, orientation, view);
			if (targetUnit.service != null && targetUnit.service.CanHandle(targetUnit, this))
				return targetUnit.service.BackConvert(targetUnit, this, value, orientation, view);
			// If neither unit has a service that accepts the pair, the value is returned
			// unconverted.
			return value;
		}

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.Convert.PointF"]/*'/>
		public PointF Convert(
			PointF p,
			MeasureUnit targetUnit,
			DiagramView view)
		{
			// X is converted as horizontal and Y as vertical, so a service can treat the two axes
			// differently.
			return new PointF(
				(float)Convert(p.X, targetUnit, view, Orientation.Horizontal),
				(float)Convert(p.Y, targetUnit, view, Orientation.Vertical));
		}

		/// <include file='Documentation.xml' path='doc/method[@name="MeasureUnit.Convert.RectangleF"]/*'/>
		public RectangleF Convert(
			RectangleF r,
			MeasureUnit targetUnit,
			DiagramView view)
		{
			// Width and height go through the same conversion as the coordinates, on the matching
			// axis.
			return new RectangleF(
				(float)Convert(r.X, targetUnit, view, Orientation.Horizontal),
				(float)Convert(r.Y, targetUnit, view, Orientation.Vertical),
				(float)Convert(r.Width, targetUnit, view, Orientation.Horizontal),
				(float)Convert(r.Height, targetUnit, view, Orientation.Vertical));
		}

		/// <summary>
		/// Returns the MeasureUnit object with the specified id.
		/// </summary>
		public static MeasureUnit FromId(int id)
		{
			MeasureUnit result = null;
			// FDefaults is filled by the static field initializers before this runs; an unknown id
			// returns null, and -1 is never registered.
			if (FDefaults.TryGetValue(id, out result))
				return result;
			return null;
		}

		/// <summary>
		/// Returns the MeasureUnit object with the specified GraphicsUnit.
		/// </summary>
		public static MeasureUnit FromGraphicsUnit(GraphicsUnit unit)
		{
			// Display and Pixel both map to Pixel; any other GraphicsUnit value returns null.
			switch (unit)
			{
				case GraphicsUnit.Display:
					return MeasureUnit.Pixel;

				case GraphicsUnit.Document:
					return MeasureUnit.Document;

				case GraphicsUnit.Inch:
					return MeasureUnit.Inch;

				case GraphicsUnit.Millimeter:
					return MeasureUnit.Millimeter;

				case GraphicsUnit.Pixel:
					return MeasureUnit.Pixel;

				case GraphicsUnit.Point:
					return MeasureUnit.Point;

				default:
					return null;
			}
		}

		/// <summary>
		/// Gets a collection of all registered MeasureUnit objects.
		/// </summary>
		internal static ICollection DefaultUnits
		{
			// Only predefined units appear here, since custom constructors skip registration.
			get { return FDefaults.Values; }
		}

		/// <include file='Documentation.xml' path='doc/property[@name="MeasureUnit.Id"]/*'/>
		public int Id
		{
			get { return id; }
		}

		/// <include file='Documentation.xml' path='doc/property[@name="MeasureUnit.Name"]/*'/>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the MeasureUnitType associated with this unit type.
		/// </summary>
		internal MeasureUnitType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Indicates how many world units are contained in this unit type.
		/// </summary>
		internal double Amount
		{
			get { return amount; }
		}

		/// <include file='Documentation.xml' path='doc/property[@name="MeasureUnit.StandardDivisions"]/*'/>
		internal int StandardDivisions
		{
			get { return standardDivisions; }
		}


		/// <include file='Documentation.xml' path='doc/ctor[@name="MeasureUnit.String_MeasureUnit_Double"]/*'/>
		public MeasureUnit(string name, MeasureUnit baseUnit, double scale)
			: this(name, baseUnit, scale, baseUnit.StandardDivisions)
		{
		}

		/// <include file='Documentation.xml' path='doc/ctor[@name="MeasureUnit.String_MeasureUnit_Double_Int32"]/*'/>
		public MeasureUnit(string name, MeasureUnit baseUnit, double scale, int standardDivisions)
		{
			// Scale must be positive. The new amount is the base amount times scale: with Inch as
			// the base and scale 12, amount becomes 12. Type and service are copied from the base
			// unit, so the new unit converts the way its base does.
			if (scale <= 0)
				throw new ArgumentException(Res.GetString("MeasureUnitInvalidScale"));

			this.id = -1;
			this.name = name;
			this.type = baseUnit.type;
			this.amount = baseUnit.amount * scale;

			this.service = baseUnit.service;
			this.standardDivisions = standardDivisions;
		}

		/// <include file='Documentation.xml' path='doc/ctor[@name="MeasureUnit.String_Double"]/*'/>
		public MeasureUnit(string name, double unitsPerInch)
			: this(name, unitsPerInch, 10)
		{
		}

		/// <include file='Documentation.xml' path='doc/ctor[@name="MeasureUnit.String_Double_Int32"]/*'/>
		public MeasureUnit(string name, double unitsPerInch, int standardDivisions)
		{
			// Units per inch must be positive. A value of 2.54 gives amount 1/2.54, about 0.3937
			// inch.
			if (unitsPerInch <= 0)
				throw new ArgumentException(Res.GetString("MeasureUnitInvalidDpi"));

			this.id = -1;
			this.name = name;
			this.type = MeasureUnitType.World;
			this.amount = 1 / unitsPerInch;
			// No service is set, so converting this World unit to another type relies on the
			// target unit's service.
			this.standardDivisions = standardDivisions;
		}
	}
}
