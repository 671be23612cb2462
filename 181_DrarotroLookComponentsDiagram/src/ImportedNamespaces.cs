// BarContainerOnDiagram imports these namespaces; it uses no type of them.
namespace Drarotro.Look.Domain.Utilities
{
}

namespace Drarotro.Look.Infrastructure.Common
{
}
