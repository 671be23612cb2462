/*
 * Declares an attribute that takes a string but keeps nothing, and a yes/no enum.
 */
using System;

namespace AssemblyMetadata {
    internal class AssemblyInfoAttribute : Attribute {
        public AssemblyInfoAttribute(string str) {
        }
    }
}

namespace IxvoTran.Layout {
    enum Moved {
        Yes,
        No
    }
}
