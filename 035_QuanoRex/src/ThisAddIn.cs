using Microsoft.Office.Tools.Excel;

namespace QuanoRex
{
    /// <summary>
    /// The add-in as Excel loads it: Excel hands in its factory and its application, which the
    /// ribbon, the controller and the sheets' extensions reach through here.
    /// </summary>
    public class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public ThisAddIn(ApplicationFactory factory, Microsoft.Office.Interop.Excel.Application application) : base(factory)
        {
            Globals.Factory = factory;
            Globals.ThisAddIn = this;
            Excel = application;
        }

        public static Microsoft.Office.Interop.Excel.Application Excel { get; private set; }

        protected override Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonObjects()
        {
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { new Ribbon1() };
        }

        public static Microsoft.Office.Interop.Excel.Worksheet ActiveSheet => (Microsoft.Office.Interop.Excel.Worksheet)Excel.ActiveSheet;
    }

    /// <summary>
    /// What the add-in's host hands in, reached from the ribbon.
    /// </summary>
    internal static class Globals
    {
        public static ApplicationFactory Factory { get; set; }
        public static ThisAddIn ThisAddIn { get; set; }
    }
}
