/*
 * Holds a subject area's list of file entries; the list stays null until a caller assigns it,
 * since the constructor sets nothing.
 */
using System.Collections.Generic;
using Sydadex.Sql;

namespace Sydadex.Etl
{
    [SDL("SUBJECT AREA")]
    public class Subject
    {
        List<AntiguoFileDeSubject> _Files;

        public Subject()
        {
        }

        public List<AntiguoFileDeSubject> Files
        {
            get
            {
                return _Files;
            }
            set
            {
                _Files = value;
            }
        }
    }
}
