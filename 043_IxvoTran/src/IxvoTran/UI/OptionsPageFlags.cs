/*
 * Identifies option pages, with None as the zero default value.
 */
namespace IxvoTran.UI
{
    internal enum OptionsPageFlags
    {
        None = 0,
        General = 1
    }
}
