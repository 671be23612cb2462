/*
 * Describes a function for display: a fixed name, a settable summary, example and aggregate flag,
 * and a parameter list that starts empty and is filled in place.
 */
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    class FunctionDescriptor
    {
        public FunctionDescriptor(string name)
        {
            Name = name;
            Parameters = new List<FunctionArgumentInfo>();
        }

        public string Name { get; private set; }
        public string Summary { get; set; }
        public string Example { get; set; }
        public bool IsAggregate { get; set; }
        public IList<FunctionArgumentInfo> Parameters { get; private set; }
    }
}
