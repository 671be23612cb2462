using System;
using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// Defines the directory possibilities of the API
    /// </summary>
    public enum ApiDirectoryKind
    {
        /// <summary>
        /// None is value 0 and means no kind is set. Dictionary differs from Object in that every
        /// member of the object is scalar.
        /// </summary>
        None,
        /// <summary>
        /// A directory where is an array where each item is an object
        /// </summary>
        ObjectArray,
        /// <summary>
        /// A directory where is an object.
        /// </summary>
        Object,
        /// <summary>
        /// A directory where is an array.
        /// </summary>
        Array,
        /// <summary>
        /// A directory where is content that is not array or object. Value or null.
        /// </summary>
        Scalar,
        /// <summary>
        /// A directory where is a json object whole members are scalar
        /// </summary>
        Dictionary

    }
}
