/*
 * Closes the generic resource converter over Resource, whose TypeConverter attribute names this
 * class.
 */
using IxvoTran.Scheduling;

namespace Converters
{
    internal class ResourceConverter2 : ResourceConverter<Resource>
    {
        public ResourceConverter2()
        {
        }
    }
}
