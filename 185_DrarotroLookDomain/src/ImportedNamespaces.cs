// The generated domain classes import these namespaces beside Constants.Database; they use no
// type of them.
namespace Drarotro.Look.Infrastructure.Reflection
{
}

namespace Drarotro.Look.Constants.PropertyNames
{
}
