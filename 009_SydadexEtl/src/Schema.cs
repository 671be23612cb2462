/*
 * Groups a project's files by schema name. Each instance keeps its owning project and filters that
 * project's files each time the file list is read, rather than storing a copy of them.
 */
using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;
using ValmeZo;
using ValmeZo.Language;


namespace Sydadex.Etl
{
    public class Schema
    {
        private Proyecto _Project;
        private string _Name;

        private string _SchemaName;

        private Proyecto Project
        {
            get
            {
                return _Project;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }
        public string SchemaName
        {
            get
            {
                return _SchemaName;
            }
        }
        public Schema(Proyecto project)
        {
            _Project = project;
            _SchemaName = Name;
            // The unnamed schema gets a localized general label as its display name.
            _Name = Literals.GeneralBetweenParentheses;
        }
        public Schema(Proyecto project, string name)
        {
            _Project = project;
            _SchemaName = name;
            _Name = name;
        }
        public IEnumerable<SydadexFile> SydadexFiles
        {
            get
            {
                // The query is deferred and compares each file's schema name with EsIgualA.
                return from f in Project.SydadexFiles where f.SchemaName.EsIgualA(SchemaName) select f;

            }
        }
    }
}
