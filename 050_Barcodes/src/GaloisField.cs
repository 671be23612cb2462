/*
 * Builds power and logarithm tables for GF(256) once, in the static constructor, by repeatedly
 * doubling from 1 and reducing by the field polynomial. Multiplication and division then become
 * additions and subtractions of logarithms looked up in these tables, while addition is plain XOR.
 */
using System;

/// <summary>
/// Arithmetic over the Galois field GF(256).
/// </summary>
internal static class GaloisField
{
    private const int PrimitivePolynomial = 0x011d;

    // 2-based exponential table
    private static int[] expTable;
    // 2-based logarithm table
    private static int[] logTable;

    private static GfPolynomial zero;

    static GaloisField()
    {
        expTable = new int[512];
        logTable = new int[256];

        int value = 1;

        for (int i = 0; i < 256; i++)
        {
            expTable[i] = value;
            logTable[value] = i;

            value <<= 1;
            // A doubled value that sets bit 8 no longer fits in a byte, so XOR with the polynomial
            // brings it back below 256.
            if ((value & 0x100) != 0)
                value ^= PrimitivePolynomial;
        }

        // The copy lets a sum of two logarithms (at most 255 + 255) index the table without a
        // modulo 255.
        for (int i = 255; i < 512; i++)
            expTable[i] = expTable[i - 255];

        zero = new GfPolynomial(new int[] { 0 });
    }

    internal static GfPolynomial Zero
    {
        get
        {
            return zero;
        }
    }

    internal static int Add(int left, int right)
    {
        return left ^ right;
    }

    internal static int Multiply(int left, int right)
    {
        if (left == 0 || right == 0)
            return 0;

        return expTable[logTable[left] + logTable[right]];
    }

    internal static int Divide(int left, int right)
    {
        if (right == 0)
            throw new DivideByZeroException();
        if (left == 0)
            return 0;

        return expTable[logTable[left] + 255 - logTable[right]];
    }

    internal static int Exp(int power)
    {
        return expTable[power];
    }

}
