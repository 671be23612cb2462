/*
 * Declares the static state of a sealed partial expression evaluator: lookup tables keyed by
 * string and char, arrays, and delegates over Base, BBS and Numeric values, all shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class VNC : IExpressionEvaluator
    {
        private static UBS U;
        private static Error[] V;
        private static Dictionary<string, JPC> O;
        private static Dictionary<char, int> W;
        private static int[] I;
        private static string[] J;
        /// <summary>
        /// None of these delegates has an initializer here, so invoking one before it is assigned
        /// throws NullReferenceException.
        /// </summary>
        private static Func<Base, bool> P;
        private static Func<Base, double> K;
        private static Func<Base, double> RC;
        private static Func<BBS, int> CC;
        private static Func<BBS, int> SC;
        private static Func<BBS, int> HC;
        private static Func<BBS, int> GC;
        private static Func<Numeric, double> MC;
        private static Func<Base, bool> VC;
    }
}
