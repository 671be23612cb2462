/*
 * Three data provider kinds; SqlServer is 0, so it is the default.
 */
namespace ValmeZo
{
    public enum DataProviders
    {
        SqlServer,
        ODBC,
        OLEDB
    }
}
