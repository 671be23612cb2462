using System;
using System.Numerics;

namespace App.Licensing
{
	/// <summary>
	/// Represents an arbitrary-precision integer used to verify license signatures.
	/// </summary>
	internal class BigNumber : IComparable<BigNumber>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BigNumber"/> class.
		/// </summary>
		/// <param name="sign">The sign of the number: -1, 0 or 1.</param>
		/// <param name="magnitude">The magnitude in big-endian byte order.</param>
		public BigNumber(int sign, byte[] magnitude)
		{
			byte[] littleEndian = new byte[magnitude.Length + 1];
			for (int i = 0; i < magnitude.Length; i++)
				littleEndian[i] = magnitude[magnitude.Length - 1 - i];

			value = new BigInteger(littleEndian) * Math.Sign(sign);
		}

		private BigNumber(BigInteger value)
		{
			this.value = value;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Compares this number with another one.
		/// </summary>
		public int CompareTo(BigNumber other)
		{
			return value.CompareTo(other.value);
		}

		/// <summary>
		/// Returns the product of this number and the specified one.
		/// </summary>
		public BigNumber Multiply(BigNumber other)
		{
			return new BigNumber(value * other.value);
		}

		/// <summary>
		/// Returns the non-negative remainder of this number divided by the specified modulus.
		/// </summary>
		public BigNumber Mod(BigNumber modulus)
		{
			BigInteger result = BigInteger.Remainder(value, modulus.value);
			if (result.Sign < 0)
				result += modulus.value;
			return new BigNumber(result);
		}

		/// <summary>
		/// Returns this number raised to the specified power, modulo the specified modulus.
		/// </summary>
		public BigNumber ModPow(BigNumber exponent, BigNumber modulus)
		{
			return new BigNumber(BigInteger.ModPow(value, exponent.value, modulus.value));
		}

		/// <summary>
		/// Returns the multiplicative inverse of this number modulo the specified modulus.
		/// </summary>
		public BigNumber ModInverse(BigNumber modulus)
		{
			BigInteger r0 = modulus.value, r1 = Mod(modulus).value;
			BigInteger t0 = BigInteger.Zero, t1 = BigInteger.One;
			while (!r1.IsZero)
			{
				BigInteger q = BigInteger.Divide(r0, r1);
				BigInteger r2 = r0 - q * r1;
				r0 = r1;
				r1 = r2;
				BigInteger t2 = t0 - q * t1;
				t0 = t1;
				t1 = t2;
			}

			if (!r0.IsOne)
				throw new ArithmeticException("The number is not invertible.");

			return new BigNumber(t0).Mod(modulus);
		}

		#endregion

		/// <summary>
		/// The lower bound of the signature parts.
		/// </summary>
		public static readonly BigNumber Comparer = new BigNumber(BigInteger.One);

		private readonly BigInteger value;
	}
}
