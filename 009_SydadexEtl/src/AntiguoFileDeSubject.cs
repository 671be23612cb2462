/*
 * Holds one file path for a subject entry; the property stores and returns the value unchanged,
 * with no checks.
 */
using Sydadex.Sql;

namespace Sydadex.Etl
{
    [SDL("SUBJECT FILE")]
    public class AntiguoFileDeSubject
    {
        string _FilePath;

        public AntiguoFileDeSubject()
        {
        }

        public string FilePath
        {
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
            }
        }
    }
}
