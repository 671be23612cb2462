/*
 * Resolves a bare identifier in a spreadsheet expression by trying boolean keywords, then error
 * values, then workbook named ranges, and returns null if none match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Printing;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using IxvoTran.Common.Wpf;
using IxvoTran.Licensing;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    sealed internal partial class GWC : IExpressionEvaluator
    {
        #region Static

        static VMC sharedState;
        static Error[] errorValues;
        /// <summary>
        /// Keyed by function name; AddFunction uses Dictionary.Add, so adding a duplicate name
        /// throws.
        /// </summary>
        static Dictionary<string, RWC> functions;

        static void AddFunction(RWC function)
        {
            functions.Add(function.Name, function);
        }

        #endregion

        public GWC()
        {
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            // Keywords match case-insensitively, so "TRUE" and "False" both resolve.
            switch (identifier.ToLower())
            {
                case "true": return Logical.EV;
                case "false": return Logical.VV;
            }

            string identifierLower = identifier.ToLower();

            // Error values compare against the identifier as given, so this match is
            // case-sensitive.
            foreach (var item in errorValues)
            {
                if (item.ToString() == identifier)
                    return item;
            }

            // The named-range lookup uses the lowercased identifier.
            var range = context.Workbook.NamedRanges[identifierLower];
            if (range != null)
                return new Reference(range.CellRef);

            return null;
        }
    }
}
