/*
 * Builds exponent and logarithm tables for the 256-element field and uses them to multiply and
 * divide byte values, while addition is XOR. Zero is the shared one-coefficient zero polynomial.
 */
namespace IxvoTran.Barcodes
{
    internal static class GaloisField256
    {
        private static int[] gfExp;
        private static readonly int[] gfLog;
        private static readonly Polynomial zero;

        private const int PrimitivePoly = 285;

        static GaloisField256()
        {
            // The exponent table is doubled to 512 entries so Mul can index a sum of two
            // logarithms and Div a sum plus 255 without reducing modulo 255.
            gfExp = new int[512];
            gfLog = new int[256];

            int x = 1;
            for (int i = 0; i < 256; i++)
            {
                gfExp[i] = x;
                gfLog[x] = i;
                x = x << 1;
                // When doubling carries past 8 bits, XOR with PrimitivePoly brings x back below
                // 256.
                if ((x & 0x100) != 0)
                    x = x ^ PrimitivePoly;
            }

            for (int i = 255; i < 512; i++)
                gfExp[i] = gfExp[i - 255];

            zero = new Polynomial(new int[1]);
        }

        internal static Polynomial Zero => zero;

        internal static int Add(int a, int b) { return a ^ b; }

        internal static int Mul(int x, int y)
        {
            if (x == 0 || y == 0)
                return 0;

            return gfExp[gfLog[x] + gfLog[y]];
        }

        internal static int Div(int x, int y)
        {
            if (y == 0)
                throw new System.DivideByZeroException();

            if (x == 0)
                return 0;

            return gfExp[gfLog[x] + 255 - gfLog[y]];
        }

        internal static int Exp(int a) { return gfExp[a]; }
    }
}
