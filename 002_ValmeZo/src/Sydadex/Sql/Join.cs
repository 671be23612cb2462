namespace Sydadex.Sql
{
    [SDL("JOIN")]
    public class Join : IJoin
    {
        public ITable LeftTable { get; set; }
        public ITable RightTable { get; set; }
        public IExpression Condition { get; set; }
    }
}
