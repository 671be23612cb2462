/*
 * Polynomials over GaloisField256 whose coefficients are stored highest degree first: index 0 is
 * the leading term and the last entry is the constant. The constructor strips leading zeros, which
 * lets IsZero check only the first entry. No operation changes an existing coefficient array; each
 * returns a new Polynomial or an existing one. ReedSolomonEncoder builds its generators with Mul
 * and takes parity from the remainder of Div.
 */
namespace IxvoTran.Barcodes
{
    internal sealed class Polynomial
    {
        private readonly int[] coefficients;

        /// <summary>
        /// An array without a leading zero is kept without copying. An all-zero array longer than
        /// one entry is replaced by Zero's single coefficient, and a zero-length array is kept as
        /// it is.
        /// </summary>
        internal Polynomial(int[] coeff)
        {
            if (coeff.Length > 1 &&
                coeff[0] == 0)
            {
                int coefficientsLength = coeff.Length;
                int firstNonZero = 1;
                while (firstNonZero < coefficientsLength &&
                    coeff[firstNonZero] == 0)
                    firstNonZero++;

                if (firstNonZero != coefficientsLength)
                {
                    coefficients = new int[coefficientsLength - firstNonZero];
                    System.Array.Copy(coeff, firstNonZero, coefficients, 0, coefficients.Length);
                }
                else
                    coefficients = GaloisField256.Zero.coefficients;
            }
            else
            {
                coefficients = coeff;
            }
        }

        internal Polynomial Scale(int x)
        {
            if (x == 0)
                return GaloisField256.Zero;

            if (x == 1)
                return this;

            int size = coefficients.Length;
            int[] product = new int[size];
            for (int i = 0; i < size; i++)
                product[i] = GaloisField256.Mul(coefficients[i], x);

            return new Polynomial(product);
        }

        internal Polynomial Add(Polynomial q)
        {
            if (IsZero)
                return q;

            if (q.IsZero)
                return this;

            // Both arrays are right-aligned so that equal powers line up, then XORed together:
            // [1,2] plus [3] gives [1,1], since 2 XOR 3 is 1.
            int[] small = coefficients, big = q.Coefficients;
            int[] sum = new int[System.Math.Max(small.Length, big.Length)];

            for (int i = 0; i < small.Length; i++)
                sum[i + sum.Length - small.Length] = small[i];

            for (int i = 0; i < big.Length; i++)
                sum[i + sum.Length - big.Length] ^= big[i];

            return new Polynomial(sum);
        }

        internal Polynomial Mul(Polynomial q)
        {
            if (IsZero || q.IsZero)
                return GaloisField256.Zero;

            int size = coefficients.Length;
            int otherSize = q.coefficients.Length;
            // Each pair of terms is multiplied with the field Mul and XORed into the slot for
            // their combined power.
            int[] product = new int[size + otherSize - 1];
            for (int i = 0; i < otherSize; i++)
            {
                for (int j = 0; j < size; j++)
                    product[j + i] ^= GaloisField256.Mul(coefficients[j], q.coefficients[i]);
            }

            return new Polynomial(product);
        }

        /// <summary>
        /// Returns {quotient, remainder} of this polynomial multiplied by x raised to the divisor's
        /// degree, because the dividend is padded with that many zeros. The code never divides by
        /// the divisor's leading coefficient, so it treats that coefficient as 1, as it is for the
        /// generators. For example, [1] divided by [1,1] becomes [1,1] after the step, giving
        /// quotient [1] and remainder [1].
        /// </summary>
        internal Polynomial[] Div(Polynomial divisor)
        {
            if (divisor.IsZero)
                throw new System.DivideByZeroException();

            int[] dividend = new int[coefficients.Length + divisor.coefficients.Length - 1];
            System.Array.Copy(coefficients, dividend, coefficients.Length);

            for (int i = 0; i < coefficients.Length; i++)
            {
                int coeff = dividend[i];
                if (coeff != 0)
                {
                    for (int j = 1; j < divisor.coefficients.Length; j++)
                        dividend[i + j] ^= GaloisField256.Mul(divisor.coefficients[j], coeff);
                }
            }

            int divCoeffcount = divisor.coefficients.Length - 1;

            int[] coeff0 = new int[dividend.Length - divCoeffcount];
            System.Array.Copy(dividend, coeff0, coeff0.Length);
            int[] coeff1 = new int[divCoeffcount];
            System.Array.Copy(dividend, coeff0.Length, coeff1, 0, coeff1.Length);

            return new Polynomial[] 
            {
                new Polynomial(coeff0),
                new Polynomial(coeff1)
            };
        }

        internal int Eval(int x)
        {
            int result = 0;
            // At x = 0 only the constant term is left. At x = 1 every power equals 1, so the
            // result is the XOR of all coefficients. Any other x is evaluated by Horner's rule
            // from the leading term.
            if (x == 0)
                return coefficients[coefficients.Length - 1];

            int size = coefficients.Length;
            if (x == 1)
            {
                foreach (int coeff in coefficients)
                    result = GaloisField256.Add(result, coeff);

                return result;
            }

            result = coefficients[0];
            for (int i = 1; i < size; i++)
                result = GaloisField256.Mul(x, result) ^ coefficients[i];

            return result;
        }

        internal int[] Coefficients => coefficients;

        /// <summary>
        /// This check is enough because the constructor leaves a leading zero only in the
        /// single-coefficient zero polynomial.
        /// </summary>
        internal bool IsZero => coefficients[0] == 0;
    }
}
