/*
 * Enum of four kinds, with Undefined last at value 3.
 */
using System.Security.Cryptography.X509Certificates;

namespace ValmeZo
{
    public enum ActiveDirectoryGroupType
    {
        Computer,
        Group,
        OrganizationalUnit,
        Undefined
    }
}
