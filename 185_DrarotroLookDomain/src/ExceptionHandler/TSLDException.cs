using System;

namespace Drarotro.Look.ExceptionHandler
{
    /// <summary>
    /// An error of the program's own rules (such as a duplicate template name).
    /// </summary>
    public class TSLDException : Exception
    {
        public TSLDException(string message) : base(message)
        {
        }
    }
}
