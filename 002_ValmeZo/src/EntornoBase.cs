/*
 * A plain data holder that implements IEnvironment. It stores a named environment's background
 * colour, data source and list of replacements in backing fields, with no validation.
 */
using ValmeZo.Language;
using Sydadex.Sql;
using System.Collections.Generic;

namespace ValmeZo
{
    [SerializationPriority(SerializationPriorities.Low)]
    public class EntornoBase : IEnvironment
    {
        private NamedColor _BackgroundColor;

        public NamedColor BackgroundColor
        {
            get { return _BackgroundColor; }
            set { _BackgroundColor = value; }
        }

        private Sydadex.Sql.IDataSource _Datasource;

        public Sydadex.Sql.IDataSource Datasource
        {
            get { return _Datasource; }
            set { _Datasource = value; }
        }

        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// The list is null until it is assigned, so a caller must set it before adding
        /// replacements.
        /// </summary>
        private List<Sydadex.Sql.IReplacement> _Replacements;

        public List<Sydadex.Sql.IReplacement> Replacements
        {
            get { return _Replacements; }
            set { _Replacements = value; }
        }
    }
}
