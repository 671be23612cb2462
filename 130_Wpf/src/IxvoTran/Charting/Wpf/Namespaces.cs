// The assembly's binding, collection and data namespaces, imported by ChartSupport.cs and
// EllipseInfo.cs; none of their types is used by the files here.
namespace IxvoTran.Charting.Wpf.Bindings
{
}

namespace IxvoTran.Charting.Wpf.Collections
{
}

namespace IxvoTran.Charting.Wpf.Data
{
}
