// Stand-in for Xamarin.iOS's System.nfloat: the platform's native float, a double here.
namespace System
{
	public readonly struct nfloat : IComparable<nfloat>, IEquatable<nfloat>
	{
		readonly double v;

		public nfloat(double value)
		{
			v = value;
		}

		public static readonly nfloat MaxValue = new nfloat(double.MaxValue);

		public static implicit operator nfloat(float value) => new nfloat(value);
		public static implicit operator nfloat(int value) => new nfloat(value);
		public static implicit operator nfloat(long value) => new nfloat(value);
		public static explicit operator nfloat(double value) => new nfloat(value);
		public static implicit operator double(nfloat value) => value.v;
		public static explicit operator float(nfloat value) => (float)value.v;
		public static explicit operator int(nfloat value) => (int)value.v;

		public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.v + b.v);
		public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.v - b.v);
		public static nfloat operator -(nfloat a) => new nfloat(-a.v);
		public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.v * b.v);
		public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.v / b.v);
		public static bool operator ==(nfloat a, nfloat b) => a.v == b.v;
		public static bool operator !=(nfloat a, nfloat b) => a.v != b.v;
		public static bool operator <(nfloat a, nfloat b) => a.v < b.v;
		public static bool operator >(nfloat a, nfloat b) => a.v > b.v;
		public static bool operator <=(nfloat a, nfloat b) => a.v <= b.v;
		public static bool operator >=(nfloat a, nfloat b) => a.v >= b.v;

		public int CompareTo(nfloat other) => v.CompareTo(other.v);
		public bool Equals(nfloat other) => v.Equals(other.v);
		public override bool Equals(object obj) => obj is nfloat n && Equals(n);
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}
}
