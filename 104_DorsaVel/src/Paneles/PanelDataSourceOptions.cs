using System;
using System.Collections.Generic;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// The data source PanelDataSource starts with, the kinds it offers and whether the data
    /// source is one of the configuration's named connections (then it gets a name).
    /// </summary>
    public class PanelDataSourceOptions
    {
        public IDataSource DefaultValue { get; set; }
        public IEnumerable<Type> AvailableDataSourceTypes { get; set; }
        public bool IsNamedDataSource { get; set; }
    }
}
