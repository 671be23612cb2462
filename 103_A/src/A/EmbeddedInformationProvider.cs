/*
 * Serves function names, summaries and details by loading one XML document in the constructor and
 * forwarding each query to the resulting XmlInformationProvider.
 */
using System.Xml.Linq;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class EmbeddedInformationProvider : IInformationProvider
    {
        private XmlInformationProvider info_;

        public EmbeddedInformationProvider()
        {
            // The resource is read from the assembly of this object's runtime type. The stream and
            // reader are disposed once XDocument.Load has read the whole document, since later
            // queries only use the parsed provider.
            using (var stream = GetType().Assembly.GetManifestResourceStream(AMV.K(50630)/* "IxvoTran.Spreadsheet.Wpf.Expressions.formulas.xml" */))
            using (var reader = new System.IO.StreamReader(stream))
            {
                info_ = XmlInformationProvider.Create(XDocument.Load(reader));
            }
        }

        public System.Collections.Generic.IEnumerable<string> GetFunctions()
        {
            return info_.GetFunctions();
        }

        public string GetFunctionSummary(string name)
        {
            return info_.GetFunctionSummary(name);
        }

        public object GetFunctionInformation(string name)
        {
            return info_.GetFunctionInformation(name);
        }
    }
}
