using System;
using System.Collections.Generic;

namespace Sydadex.Sql
{
    /// <summary>
    /// Named expressions (variables of a component), names compared ignoring case.
    /// </summary>
    public class ExpressionDictionary : Dictionary<string, IExpression>
    {
        public ExpressionDictionary() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}
