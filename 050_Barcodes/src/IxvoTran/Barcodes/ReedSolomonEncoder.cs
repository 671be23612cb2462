/*
 * Computes Reed-Solomon parity in place. Encode treats the front of the array as the message
 * polynomial and divides it, shifted up by the parity count, by the generator for that count. It
 * then writes the remainder into the array's tail. Generators for up to 10 parity values are built
 * once by the static constructor; larger counts are built on demand and added to the shared list.
 */
namespace IxvoTran.Barcodes
{
    internal class ReedSolomonEncoder
    {
        // generator polynomials: products of (x - 2^k), k from 0 to 9
        private static readonly System.Collections.Generic.IList<Polynomial> generators;

        static ReedSolomonEncoder()
        {
            generators = new System.Collections.Generic.List<Polynomial>();
            generators.Add(new Polynomial(new int[] { 1 }));

            for (int i = 1; i < 11; i++)
                generators.Add(generators[i - 1].Mul(new Polynomial(new int[] { 1, GaloisField256.Exp(i - 1) })));
        }

        private Polynomial GetGenerator(int nsym)
        {
            if (nsym < generators.Count)
                return generators[nsym];

            // Unlikely case
            Polynomial g = GetGenerator(nsym - 1).Mul(new Polynomial(new int[] { 1, GaloisField256.Exp(nsym - 1) }));
            generators.Add(g);
            return g;
        }

        public void Encode(int[] codewords, int ecCodewords)
        {
            // The last ecCodewords entries of the array are output slots: their incoming values
            // are ignored and overwritten.
            int messageLen = codewords.Length - ecCodewords;
            Polynomial g = GetGenerator(ecCodewords);
            int[] message = new int[messageLen];
            System.Array.Copy(codewords, 0, message, 0, messageLen);
            Polynomial msg = new Polynomial(message);

            int[] remainder = msg.Div(g)[1].Coefficients;
            // The Polynomial constructor drops the remainder's leading zeros, so the remainder is
            // right-aligned and the gap is filled with zeros. With 5 parity values and a 3-term
            // remainder, two zeros come first.
            int leadingZeros = ecCodewords - remainder.Length;
            for (int i = 0; i < leadingZeros; i++)
                codewords[messageLen + i] = 0;

            System.Array.Copy(remainder, 0, codewords, messageLen + leadingZeros, remainder.Length);
        }
    }
}
