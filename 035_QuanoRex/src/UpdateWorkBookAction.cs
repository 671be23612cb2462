using ValmeZo;
using Language = ValmeZo.Language;
using QuanoRex;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Accion de actualizar una libro de Excel
    /// </summary>
    public class UpdateWorkBookAction : EngineAction
    {

        #region "Atributos"

        /// <summary>
        /// WorkBook
        /// </summary>
        Excel.Workbook _WorkBook;

        #endregion

        #region "Propiedades"

        /// <summary>
        /// WorkBook
        /// </summary>
        public Excel.Workbook WorkBook
        {
            get { return _WorkBook; }
            set { _WorkBook = value; }
        }
        #endregion

        #region "Constructor"

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wb">WorkBook</param>
        public UpdateWorkBookAction(Excel.Workbook wb)
        {
            WorkBook = wb;
        }

        #endregion

        #region "Metodos"

        /// <summary>
        /// Actualimos los ListObject del libro de Excel
        /// </summary>
        public override void Invoke(EngineContext engine)
        {

            // A null workbook does nothing.
            if (WorkBook != null)
            {

                // Each table decides in UpdateTable whether it is bound to a query; unbound tables
                // are left alone.
                foreach (Excel.ListObject t in WorkBook.ListObjects())
                {
                    //Actualizamos la tabla
                    t.UpdateTable(engine);
                }
            }
        }

        public override string ToString()
        {
            return Language.Literals.UpdateTables;
        }
        #endregion

    }
}
