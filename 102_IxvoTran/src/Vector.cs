using System;
using System.Drawing;

/// <summary>
/// Represents a 2- dimensional vector.
/// </summary>
internal struct Vector
{        
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector"/> struct.
    /// </summary>
    /// <param name="x">The x value.</param>
    /// <param name="y">The y value.</param>
    public Vector(float x, float y)
    {
        this._x = x;
        this._y = y;
    }

    #endregion

    #region Operators
    /// <summary>
    /// Determines whether two vectors are equal.
    /// </summary>
    /// <param name="vector1">The vector1.</param>
    /// <param name="vector2">The vector2.</param>
    /// <returns>A value indicating whether the two vectors are equal.</returns>
    public static bool AreEqual(Vector vector1, Vector vector2)
    {
        // Equals here counts NaN equal to NaN, while operator == below does not, so the two can
        // disagree.
        return vector1.X.Equals(vector2.X) && vector1.Y.Equals(vector2.Y);
    }

    /// <summary>
    /// Perform conversion from <see cref="Vector"/> to <see cref="System.Drawing.SizeF"/>.
    /// </summary>
    /// <param name="vector">
    /// The vector to convert.
    /// </param>
    /// <returns>
    /// A new <see cref="System.Drawing.SizeF"/> structure with absolute vector components.
    /// </returns>
    /// <remarks>
    /// This conversion disregards the sign of the respective vector components.
    /// </remarks>
    public static explicit operator SizeF(Vector vector)
    {
        // The signs are dropped, so (-3, 4) becomes a size of 3 by 4.
        return new SizeF(Math.Abs(vector._x), Math.Abs(vector._y));
    }

    /// <summary>
    /// Perform conversion from <see cref="Vector"/> to <see cref="System.Drawing.PointF"/>.
    /// </summary>
    /// <param name="vector">
    /// The vector to convert.
    /// </param>
    /// <returns>
    /// A new <see cref="System.Drawing.PointF"/> structure with vector components.
    /// </returns>
    public static explicit operator PointF(Vector vector)
    {
        return new PointF(vector._x, vector._y);
    }

    /// <summary>
    /// Compares two specified value type objects of type <see cref="Vector"/> for equality.
    /// </summary>
    /// <param name="vector1">
    /// A value type object.
    /// </param>
    /// <param name="vector2">
    /// A value type object.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="vector1"/> and <paramref name="vector2"/> have the same value; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool operator ==(Vector vector1, Vector vector2)
    {
        return vector1.X == vector2.X && vector1.Y == vector2.Y;
    }

    /// <summary>
    /// Compares two specified value type objects of type <see cref="Vector"/> for inequality.
    /// </summary>
    /// <param name="vector1">
    /// A value type object.
    /// </param>
    /// <param name="vector2">
    /// A value type object.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="vector1"/> and <paramref name="vector2"/> have different values; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool operator !=(Vector vector1, Vector vector2)
    {
        return !(vector1 == vector2);
    }

    /// <summary>
    /// Negates the specified vector.
    /// </summary>
    /// <param name="vector">The vector.</param>
    /// <returns>A new <see cref="Vector"/> structure.</returns>
    public static Vector operator -(Vector vector)
    {
        return new Vector(-vector._x, -vector._y);
    }

    /// <summary>
    /// Implements the operator + for <see cref="Vector"/> instances.
    /// </summary>
    /// <param name="vector1">
    /// Left hand side of the operator.
    /// </param>
    /// <param name="vector2">
    /// Right hand side of the operator.
    /// </param>
    /// <returns>
    /// A new <see cref="Vector"/> structure.
    /// </returns>
    public static Vector operator +(Vector vector1, Vector vector2)
    {
        return new Vector(vector1._x + vector2._x, vector1._y + vector2._y);
    }

    public static Vector Add(Vector vector1, Vector vector2)
    {
        return new Vector(vector1._x + vector2._x, vector1._y + vector2._y);
    }

    /// <summary>
    /// Subtracts one vector from another.
    /// </summary>
    /// <param name="vector1">
    /// A <see cref="Vector"/> structure.
    /// </param>
    /// <param name="vector2">
    /// A <see cref="Vector"/> structure.
    /// </param>
    /// <returns>
    /// A new <see cref="Vector"/> structure.
    /// </returns>
    public static Vector operator -(Vector vector1, Vector vector2)
    {
        return new Vector(vector1._x - vector2._x, vector1._y - vector2._y);
    }

    /// <summary>
    /// Adds a vector to a point.
    /// </summary>
    /// <param name="vector">
    /// A <see cref="Vector"/> structure.
    /// </param>
    /// <param name="point">
    /// A <see cref="PointF"/> to translate.
    /// </param>
    /// <returns>
    /// A new <see cref="PointF"/> structure.
    /// </returns>
    public static PointF operator +(Vector vector, PointF point)
    {
        return new PointF(point.X + vector._x, point.Y + vector._y);
    }

    /// <summary>
    /// Multiplies a vector by a scalar.
    /// </summary>
    /// <param name="vector">
    /// A <see cref="Vector"/> structure.
    /// </param>
    /// <param name="scalar">
    /// A scalar factor.    
    /// </param>
    /// <returns>
    /// A new <see cref="Vector"/> structure.
    /// </returns>
    public static Vector operator *(Vector vector, float scalar)
    {
        return new Vector(vector._x * scalar, vector._y * scalar);
    }

    /// <summary>
    /// Multiplies a scalar by a vector.
    /// </summary>
    /// <param name="scalar">
    /// A scalar factor.
    /// </param>
    /// <param name="vector">
    /// A <see cref="Vector"/> structure.
    /// </param>
    /// <returns>
    /// A new <see cref="Vector"/> structure.
    /// </returns>
    public static Vector operator *(float scalar, Vector vector)
    {
        return new Vector(vector._x * scalar, vector._y * scalar);
    }

    /// <summary>
    /// Multiplies the specified vector.
    /// </summary>
    /// <param name="scalar">The scalar.</param>
    /// <param name="vector">The vector.</param>
    /// <returns>A new <see cref="Vector"/> structure.</returns>
    public static Vector Scaled(float scalar, Vector vector)
    {
        return new Vector(vector._x * scalar, vector._y * scalar);
    }
    /// <summary>
    /// Divides a vector by a factor.
    /// </summary>
    /// <param name="vector">
    /// A <see cref="Vector"/> structure.
    /// </param>
    /// <param name="scalar">
    /// A scalar to divide the vector by.
    /// </param>
    /// <returns>
    /// A new <see cref="Vector"/> structure.
    /// </returns>
    public static Vector operator /(Vector vector, float scalar)
    {
        // Division multiplies by the reciprocal; a zero scalar gives infinities or NaN instead of
        // throwing.
        return vector * (1f / scalar);
    }

    /// <summary>
    /// Implements the dot product operator.
    /// </summary>
    /// <param name="vector1">
    /// A vector.
    /// </param>
    /// <param name="vector2">
    /// Another vector.
    /// </param>
    /// <returns>
    /// A scalar value.
    /// </returns>
    public static float operator *(Vector vector1, Vector vector2)
    {
        return vector1._x * vector2._x + vector1._y * vector2._y;
    }

    #endregion

    #region Methods   
    /// <summary>
    /// Determines whether the specified object is a <see cref="Vector"/> equal to this one.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is Vector))
        {
            return false;
        }

        Vector other = (Vector)obj;
        return AreEqual(this, other);
    }

    /// <summary>
    /// Determines whether the specified vector is equal to this one.
    /// </summary>
    public bool IsEqualTo(Vector value)
    {
        return AreEqual(this, value);
    }

    public override int GetHashCode()
    {
        // The XOR hash maps (a, b) and (b, a) to the same value.
        return X.GetHashCode() ^ Y.GetHashCode();
    }

    public override string ToString()
    {
        return FormatWith(null, null);
    }

    public string FormatWith(IFormatProvider provider)
    {
        return FormatWith(null, provider);
    }

    internal string FormatWith(string format, IFormatProvider provider)
    {
        char separator = ' ';
        return string.Format(provider,
            StringTable.Get(7488) + format + StringTable.Get(7613) + format + StringTable.Get(7985),
            new object[] { separator, this._x, this._y });
    }

    /// <summary>
    /// Scales this vector to unit length.
    /// </summary>
    public void Normalize()
    {
        // Dividing by the larger component first keeps the squares in Length from overflowing for
        // huge components; a zero vector becomes NaN in both steps.
        this = this / Math.Max(Math.Abs(this._x), Math.Abs(this._y));
        this = this / Length;
    }

    /// <summary>
    /// This is the 2D cross product (z component); it is positive when vector2 lies
    /// counterclockwise of vector1 in y-up axes.
    /// </summary>
    public static float Determinant(Vector vector1, Vector vector2)
    {
        return vector1._x * vector2._y - vector1._y * vector2._x;
    }

    /// <summary>
    /// Gets the angle in degrees between two vectors.
    /// </summary>
    public static float AngleBetween(Vector vector1, Vector vector2)
    {
        float sin = vector1._x * vector2._y - vector2._x * vector1._y;
        float cos = vector1._x * vector2._x + vector1._y * vector2._y;
        // The constant converts radians to degrees; the result lies in (-180, 180] and is signed
        // by the turn from vector1 to vector2.
        return (float)(Math.Atan2(sin, cos) * 57.295780181884766);
    }

    /// <summary>
    /// This mutates the instance in place, unlike the unary minus operator, which returns a copy.
    /// </summary>
    public void Negate()
    {
        this._x = -this._x;
        this._y = -this._y;
    }

    public static Vector Subtract(Vector vector1, Vector vector2)
    {
        return new Vector(vector1._x - vector2._x, vector1._y - vector2._y);
    }

    public static PointF Translate(Vector vector, PointF point)
    {
        return new PointF(point.X + vector._x, point.Y + vector._y);
    }

    public static Vector Scale(Vector vector, float scalar)
    {
        return new Vector(vector._x * scalar, vector._y * scalar);
    }

    public static Vector Divide(Vector vector, float scalar)
    {
        return vector * (1f / scalar);
    }

    public static float Dot(Vector vector1, Vector vector2)
    {
        return vector1._x * vector2._x + vector1._y * vector2._y;
    }

    public static float Cross(Vector vector1, Vector vector2)
    {
        return vector1._x * vector2._y - vector1._y * vector2._x;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the x value.
    /// </summary>
    /// <value>The x value.</value>
    public float X
    {
        get { return this._x; }
        set { this._x = value; }
    }

    /// <summary>
    /// Gets or sets the y value.
    /// </summary>
    /// <value>The y value.</value>
    public float Y
    {
        get { return this._y; }
        set { this._y = value; }
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <value>
    /// A computed <see cref="Length"/> of this instance
    /// of type of <see cref="Single"/>.
    /// </value>
    public float Length
    {
        get { return (float)Math.Sqrt(this._x * this._x + this._y * this._y); }
    }

    /// <summary>
    /// Gets the length squared.
    /// </summary>
    /// <value>
    /// A computed <see cref="LengthSquared"/> of this instance
    /// of type of <see cref="Single"/>.
    /// </value>
    public float LengthSquared
    {
        get { return this._x * this._x + this._y * this._y; }
    }


    #endregion
    #region Fields
    /// <summary>
    /// The x value.
    /// </summary>
    float _x;

    /// <summary>
    /// The y value.
    /// </summary>
    float _y;
    #endregion
}
