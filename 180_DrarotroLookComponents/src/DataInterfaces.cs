// The namespace the artifact interfaces import; they use no type of it.
namespace Drarotro.Look.Data.Interfaces
{
}
