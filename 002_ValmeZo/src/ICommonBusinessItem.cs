using Sydadex.Sql;

namespace ValmeZo
{
    public interface ICommonBusinessItem : IBusinessItem
    {
        IColumnFormatWeb Format { get; set; }
    }
}
