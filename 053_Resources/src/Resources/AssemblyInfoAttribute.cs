/*
 * Defines an attribute that takes one string argument, which its constructor ignores.
 */
using System;

namespace Resources
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
