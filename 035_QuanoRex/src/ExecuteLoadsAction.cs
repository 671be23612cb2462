using System.Collections.Generic;
using ValmeZo;
using ValmeZo.Language;
using QuanoRex.Model;

namespace QuanoRex
{
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Runs the workbook's loads one after another, then, when its configuration asks for it,
    /// updates its query tables.
    /// </summary>
    public class ExecuteLoadsAction : EngineAction
    {
        public IEnumerable<Load> Loads { get; set; }
        public Excel.Workbook Workbook { get; set; }

        public ExecuteLoadsAction(IEnumerable<Load> loads, Excel.Workbook wb)
        {
            Loads = loads;
            Workbook = wb;
        }

        public override void Invoke(EngineContext engine)
        {
            foreach (var load in Loads)
            {
                var action = new LoadTableAction(load, Workbook);
                engine.Execute(action);
                foreach (var ex in action.AllExceptions())
                    AddException(ex);
            }
            if (Workbook.ExcelConfiguration().ExecuteQueriesAfterLoad)
                engine.Execute(new UpdateWorkBookAction(Workbook));
        }

        public override string ToString()
        {
            return Literals.ExecuteLoads;
        }
    }
}
