using System.Collections.Generic;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// An implementation of IInformationProvider, which directly queries an XML data source, which
    /// should adhere to the underlying format of the formula.xml file.
    /// </summary>
    public class XmlInformationProvider : IInformationProvider
    {
        /// <summary>
        /// Initalizes a new instance of the <see cref="XmlInformationProvider"/> class.
        /// </summary>
        /// <param name="doc">The XML document.</param>
        private XmlInformationProvider(global::System.Xml.Linq.XDocument doc)
        {
            document = doc;
            functions = new Dictionary<string, FunctionInformation>();
            // A null document or root leaves the provider with no functions instead of failing.
            if (doc != null)
            {
                if (doc.Root != null)
                {
                    global::System.Xml.Linq.XNamespace ns = doc.Root.Name.Namespace;
                    XmlContext context = new XmlContext(null, doc, 0);
                    // The root must be the element this query names. The root's namespace is
                    // applied to every element name below it, while attribute names are used
                    // without a namespace.
                    foreach (XElement functionElement in doc.Element(ns + global::ig.fkn(3429)).Elements(ns + global::ig.fkn(3344)))
                    {
                        string name = context.ReadStringAttribute((XName)global::ig.fkn(3279), functionElement);
                        // A function without a name attribute is skipped entirely, parameters
                        // included.
                        if (string.IsNullOrEmpty(name))
                        {
                            continue;
                        }

                        // The key is uppercased here, and lookups uppercase the requested name the
                        // same way, which makes lookup case-insensitive.
                        FunctionInformation function = new FunctionInformation(name.ToUpperInvariant());
                        function.Summary = context.ReadString(ns + global::ig.fkn(3274), functionElement);
                        function.Example = context.ReadString(ns + global::ig.fkn(3266), functionElement);
                        // A missing flag attribute reads as false. The same holds for the optional
                        // and sequence-start flags below.
                        function.IsAggregate = context.ReadBoolAttribute((XName)global::ig.fkn(3322), functionElement).GetValueOrDefault();

                        XElement parametersElement = functionElement.Element(ns + global::ig.fkn(3312));
                        if (parametersElement != null)
                        {
                            // The counter advances for every parameter, named or not. An unnamed
                            // third parameter is numbered 3 even if the first two have names.
                            int index = 1;
                            foreach (XElement parameterElement in parametersElement.Elements(ns + global::ig.fkn(3301)))
                            {
                                // This reuses the variable that held the function name; the
                                // function already keeps its own uppercased copy.
                                name = context.ReadStringAttribute((XName)global::ig.fkn(3279), parameterElement);
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = string.Format(global::ig.fkn(3227), index);
                                }

                                ParameterInformation parameter = new ParameterInformation(name);
                                parameter.Summary = context.ReadString(ns + global::ig.fkn(3274), parameterElement);
                                parameter.IsOptional = context.ReadBoolAttribute((XName)global::ig.fkn(3218), parameterElement).GetValueOrDefault();
                                parameter.IsSequenceStart = context.ReadBoolAttribute((XName)global::ig.fkn(3209), parameterElement).GetValueOrDefault();
                                function.Parameters.Add(parameter);
                                index++;
                            }
                        }

                        // Dictionary.Add throws on a duplicate key. Since names are uppercased
                        // first, two functions whose names differ only in letter case abort
                        // construction.
                        functions.Add(function.Name, function);
                    }
                }
            }
        }
        /// <summary>
        /// Creates a new <see cref="XmlInformationProvider" />.
        /// </summary>
        /// <param name="doc">The XML document.</param>
        /// <returns>Returns an instance of <see cref="XmlInformationProvider"/>, which knows no functions in case that <paramref name="doc"/> is null or if its root is null.</returns>
        public static XmlInformationProvider Create(global::System.Xml.Linq.XDocument doc)
        {
            return new XmlInformationProvider(doc);
        }

        /// <summary>
        /// Lists the functions that the <see cref="XmlInformationProvider"/> knows about.
        /// </summary>
        /// <returns>An enumerable that lists all the functions that this <see cref="XmlInformationProvider"/> knows about with their uppercased name.</returns>
        public IEnumerable<string> GetFunctions()
        {
            return functions.Keys;
        }

        /// <summary>
        /// Gets the summary of the specified function.
        /// </summary>
        /// <param name="name">The name of the function.</param>
        /// <returns>Returns null in case that the function with name <paramref name="name"/> does not exist in this <see cref="XmlInformationProvider"/>.
        /// Otherwise - returns the summary of the function as string.
        /// </returns>
        public string GetFunctionSummary(string name)
        {
            FunctionInformation functionInformation = GetFunctionInformation(name) as FunctionInformation;
            if (functionInformation == null)
            {
                return null;
            }

            return functionInformation.Summary;
        }

        /// <summary>
        /// Gets the information of the specified function.
        /// </summary>
        /// <param name="name">The name of the function.</param>
        /// <returns>Returns null in case that the function with name <paramref name="name"/> does not exist in this <see cref="XmlInformationProvider"/>.
        /// Otherwise - returns the function information itself.
        /// </returns>
        public object GetFunctionInformation(string name)
        {
            FunctionInformation functionInformation;
            // The name must not be null, because it is uppercased before the lookup.
            if (!functions.TryGetValue(name.ToUpperInvariant(), out functionInformation))
            {
                return null;
            }

            return functionInformation;
        }

        private global::System.Xml.Linq.XDocument document;
        private Dictionary<string, FunctionInformation> functions;
    }
}
