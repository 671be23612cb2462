/*
 * Defines a marker attribute with only a parameterless constructor.
 */
using System;

namespace         A
{
    internal class OLP : Attribute
    {
        public OLP()
        {
        }
    }
}
