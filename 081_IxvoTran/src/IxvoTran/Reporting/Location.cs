using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace IxvoTran.Reporting
{
    /// <summary>
    /// Represents the location of a graphical element.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(LocationConverter))]
    public struct Location
    {
        #region Functionality

        /// <summary>
        /// Provides a representation for a Location object whose
        /// members are either uninitialized or zero.
        /// </summary>
        public static readonly Location Empty;

        /// <summary>
        /// Initializes a new Location object with given
        /// coordinates which are in Document units.
        /// </summary>
        public Location(float x, float y)
        {
            this.x = x;
            // This constructor always uses Document units; the InstanceDescriptor code in the
            // converter relies on this.
            this.xUnit = MeasureUnit.Document;
            this.y = y;
            this.yUnit = MeasureUnit.Document;
        }

        /// <summary>
        /// Initializes a new Location object with given
        /// coordinates and units of measure.
        /// </summary>
        public Location(float x, MeasureUnit xUnit, float y, MeasureUnit yUnit)
        {
            this.x = x;
            this.xUnit = xUnit;
            this.y = y;
            this.yUnit = yUnit;
        }

        /// <summary>
        /// Compares the specified Object with this Location for equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Location))
                return false;

            Location pt = (Location)obj;

            // Equals requires matching units as well as coordinates within 1e-05. The == operator
            // compares coordinates only, so (1 Percent, 0) == (1 Document, 0) is true while Equals
            // is false.
            return Math.Abs(pt.X - x) < 1e-05 &&
                Math.Abs(pt.Y - y) < 1e-05 &&
                pt.XUnit == xUnit && pt.YUnit == yUnit &&
                pt.GetType().Equals(this.GetType());
        }

        /// <summary>
        /// Returns the hash code for this Location.
        /// </summary>
        public override int GetHashCode()
        {
            // Coordinates are compared with a tolerance in Equals, so only the units are hashed.
            return xUnit.GetHashCode() ^ (yUnit.GetHashCode() * 31);
        }

        /// <summary>
        /// Converts this Location to a human-readable string.
        /// </summary>
        public override string ToString()
        {
            // Formatting goes through LocationConverter so the text matches what the designer
            // shows and parses. The format string is used only if no such converter is registered.
            LocationConverter converter = TypeDescriptor.GetConverter(this) as LocationConverter;

            if (converter != null)
            {
                if (converter.CanConvertTo(typeof(string)))
                    return converter.ConvertTo(this, typeof(string)) as string;
            }

            return string.Format(CultureInfo.CurrentCulture, StringTable.zs(14268), x, y);
        }

        /// <summary>
        /// Translates a given Location by a given Dimension.
        /// </summary>
        public static Location operator +(Location location, Dimension dimension)
        {
            return Location.Add(location, dimension);
        }

        /// <summary>
        /// Translates a given Location by the negative of a given Dimension.
        /// </summary>
        public static Location operator -(Location location, Dimension dimension)
        {
            return Location.Subtract(location, dimension);
        }

        /// <summary>
        /// Compares two Location objects.
        /// The result specifies whether the values of the Location.X
        /// and Location.Y properties of the two Location objects are equal.
        /// </summary>
        public static bool operator == (Location left, Location right)
        {
            return (Math.Abs(left.X - right.X) < 1e-05) &&
                (Math.Abs(left.Y - right.Y) < 1e-05);
        }

        /// <summary>
        /// Compares two Location objects.
        /// The result specifies whether the values of the Location.X
        /// or Location.Y properties of the two Location objects are unequal.
        /// </summary>
        public static bool operator != (Location left, Location right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Translates a given Location by a given Dimension, 
        /// yielding the new location.
        /// </summary>
        public static Location Add(Location location, Dimension dimension)
        {
            // The result always uses Document units, whatever units the input had. For example,
            // (10 Percent, 5) plus (2, 3) gives (12, 8) in Document units.
            return new Location(location.X + dimension.Width, location.Y + dimension.Height);
        }

        /// <summary>
        /// Translates a given Location by the negative of
        /// a given Dimension, yielding the new location.
        /// </summary>
        public static Location Subtract(Location location, Dimension dimension)
        {
            return new Location(location.X - dimension.Width, location.Y - dimension.Height);
        }

        /// <summary>
        /// Converts a Location to a PointF.
        /// </summary>
        public static implicit operator System.Drawing.PointF(Location location)
        {
            // Units are dropped; the raw numbers are used as they are.
            return new System.Drawing.PointF(location.X, location.Y);            
        }

        #endregion

        #region Properties

		/// <summary>
		/// Tests whether this Location is (0, 0).
		/// </summary>
		[Browsable(false)]
        public bool IsEmpty
        {
            // Units are ignored, so (0 Percent, 0 Percent) also counts as empty.
            get { return x == 0f && y == 0f; }
        }

        /// <summary>
        /// The x-coordinate of this location.
        /// </summary>
        [Description("The x-coordinate of this location.")]
        public float X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        /// <summary>
        /// The units of measure of the x-coordinate of this Location.
        /// </summary>
        [Description("The units of measure of the x-coordinate of this Location."),
        DefaultValue(typeof(MeasureUnit), "Document")]
        public MeasureUnit XUnit
        {
            get { return this.xUnit; }
            set { this.xUnit = value; }
        }

        /// <summary>
        /// The y-coordinate of this location.
        /// </summary>
        [Description("The y-coordinate of this location.")]
        public float Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        /// <summary>
        /// The units of measure of the y-coordinate of this Location.
        /// </summary>
        [Description("The units of measure of the y-coordinate of this Location."),
        DefaultValue(typeof(MeasureUnit), "Document")]
        public MeasureUnit YUnit
        {
            get { return this.yUnit; }
            set { this.yUnit = value; }
        }

        #endregion

        #region Fields

        float x;
        MeasureUnit xUnit;
        float y;
        MeasureUnit yUnit;

        #endregion
    }
}
