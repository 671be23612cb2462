namespace Sydadex.Sql
{
    /// <summary>
    /// How two tables of a catalog are joined: ON condition.
    /// </summary>
    public interface IJoin
    {
        ITable LeftTable { get; set; }
        ITable RightTable { get; set; }
        IExpression Condition { get; set; }
    }
}
