using Sydadex.Sql;

namespace ValmeZo
{
    public interface ICommonBusinessItem : IBusinessItem
    {
        string Guid { get; }
        IColumnFormatWeb Format { get; set; }
    }
}
