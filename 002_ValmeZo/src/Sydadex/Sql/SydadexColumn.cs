namespace Sydadex.Sql
{
    public class SydadexColumn : ISydadexColumn
    {
        public string Alias { get; set; }
        public IExpression Expression { get; set; }

        public SydadexColumn() { }

        public SydadexColumn(IExpression expression, string alias)
        {
            Expression = expression;
            Alias = alias;
        }

        public override string ToString() => Alias.IsNullOrEmpty() ? $"{Expression}" : $"{Expression} AS {Alias.EncorchetaSiToca()}";
    }
}
