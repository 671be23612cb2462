/*
 * Declares three enums: VistaEditor, VistasSeleccionCatalogo and VistasPropiedadesColumna.
 */
namespace DorsaVel.Reports {
    /// <summary>
    /// No explicit values are given, so numbering starts at zero: Design is 0 and Table is 4.
    /// </summary>
    public enum VistaEditor {
        Design,
        SydadexSql,
        Sql,
        Diagram,
        Table
    }


    public enum VistasSeleccionCatalogo {
        Local, Server
    }
    public enum VistasPropiedadesColumna {
        General, Format, ColumnFormat, DataInput, PropiedadesColumnaSql, PropiedadesColumnaColumnas
    }

}
