using System;
using System.Collections.Generic;

namespace BarcodeInternals
{
	/// <summary>
	/// Provides a pre-defined set of generator polynomials (needed for error correction)
	/// </summary>
	/// <remarks>
	/// This class presents a caching facility for generator polynomials.
	/// Generator polynomials up to degree 10 are created when the class is first used;
	/// polynomials of higher degree are created on request and cached.
	/// </remarks>
	class ReedSolomonGenerators
	{
		#region Static members
		/// <summary>
		/// This list is shared by all instances. The invariant is that the entry at index n has
		/// degree n, because entries are only ever appended in increasing degree.
		/// </summary>
		private static readonly IList<GaloisPolynomial> generators =
			new List<GaloisPolynomial>();

		#region Constructors
		/// <summary>
		/// Static constructor
		/// </summary>
		static ReedSolomonGenerators ()
		{
			generators.Add (new GaloisPolynomial (new int[] { 1 }));
			for (int i = 1; i < 11; i++)
			{
				// Degree i is degree i - 1 times (x + 2^(i-1)). Over this field, subtraction
				// equals addition, so the plus sign is correct.
				int[] coefficients = { 1, GaloisField.Exp (i - 1) };
				generators.Add (
					generators[i - 1].Multiply (
					new GaloisPolynomial (coefficients)));
			}
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Gets the specified generative polynomial with a specified degree
		/// </summary>
		/// <param name="degree">The degree of the polynomial to retrieve</param>
		/// <returns>The generative polynomial</returns>
		/// <remarks>If necessary, the polynomial is created, otherwise it is taken from cache is it has been created previously</remarks>
		private GaloisPolynomial GetGenerator (int degree)
		{
			if (degree < generators.Count)
				return generators [degree];
			
			// The recursion fills every missing lower degree first, so Count equals degree when
			// the Add below runs.
			GaloisPolynomial previous =
				this.GetGenerator (degree - 1);
			GaloisPolynomial generator =
				previous.Multiply (new GaloisPolynomial (
				new int[] { 1, GaloisField.Exp (degree - 1) }));
			generators.Add (generator);
			
			return generator;
		}

		/// <summary>
		/// Given an array that represents a message (or its part), appends a specified number of bytes
		/// to the array that represent the error correction code bytes
		/// </summary>
		/// <param name="message">The array that represents a message</param>
		/// <param name="errorCorrectionCount">The number of error correction code bytes to add</param>
		/// <remarks>
		/// .NET managed arrays can not be dynamically extended, therefore the passed array shall be already
		/// extended with error correction code bytes in advance (using, say, <c>Array.Resize</c> .NET BCL method).
		/// </remarks>
		public void Encode (int[] message, int errorCorrectionCount)
		{
			// Create a polynomial from everything but the new parts
			int dataLength = message.Length - errorCorrectionCount;
			// The message array must already include errorCorrectionCount trailing slots. When the
			// count is 0, the generator is the constant 1.
			GaloisPolynomial generator = this.GetGenerator (errorCorrectionCount);
			int[] coefficients = new int[dataLength];
			Array.Copy (message, 0, coefficients, 0, dataLength);
			GaloisPolynomial data = new GaloisPolynomial (coefficients);
			
			// Divide to get the remainder
			int[] remainder =
				data.Divide (generator)[1].Coefficients;
			// Divide returns the remainder at index [1]. When the remainder has fewer coefficients
			// than requested, zeros fill the gap so it ends flush with the array. For example, 10
			// slots and a remainder of length 8 give two zeros followed by the remainder.
			int padding = errorCorrectionCount - remainder.Length;
			for (int count = 0; count < padding; count++)
				message [dataLength + count] = 0;

			Array.Copy (remainder, 0, message, dataLength + padding,
				remainder.Length);
		}
		#endregion
	}
}
