namespace IxvoTran.Scripting
{
    /// <summary>
    /// Messages of this assembly, looked up by name.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// {0} is the character, {1} its position and {2} the whole expression.
        /// </summary>
        internal static string InvalidTokenFound
        {
            get { return "Failed to recognize character '{0}' at position {1} within the input string '{2}'."; }
        }
    }
}
