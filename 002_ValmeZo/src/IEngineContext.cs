using Sydadex.Sql;

namespace ValmeZo
{
    public interface IEngineContext
    {
        IDataSource Connection { get; set; }
    }
}
