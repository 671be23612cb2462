using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The value of a field being edited: a constant, or an expression over a catalog (a business
    /// item, a formula). Changing the value raises ExpressionChanged.
    /// </summary>
    [SDL("SYDADEX EXPRESSION")]
    public class SydadexExpression
    {
        public delegate void ExpressionChangedEventHandler(SydadexExpression sender);
        public event ExpressionChangedEventHandler ExpressionChanged;

        object _Value;

        public SydadexExpression() { }

        public SydadexExpression(object value) => _Value = value;

        public object Value
        {
            get => _Value;
            set
            {
                _Value = value;
                ExpressionChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// The catalog the expression is written over, and what gives its parameters their values.
        /// </summary>
        public ICommonCatalog Catalog { get; set; }
        public IParameterDependent ParameterDependent { get; set; }

        /// <summary>
        /// A constant: its value is no expression nor business item.
        /// </summary>
        public bool IsConstant() => !(Value is IExpression || Value is IBusinessItem);

        public bool IsNull() => Value == null || Value is string s && s.Length == 0;

        public override string ToString() => Value is IBusinessItem bi ? bi.Name : Value?.ToString() ?? string.Empty;
    }
}
