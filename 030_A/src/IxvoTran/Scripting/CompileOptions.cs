namespace IxvoTran.Scripting
{
    /// <summary>
    /// Encapsulates options for script expression compilation.
    /// </summary>
    public class CompileOptions
    {
        /// <summary>
        /// Defaults: expressions are normalized, "!" is not a reference operator, and "^" means
        /// bitwise xor unless InterpretCircumflexAsPower is set.
        /// </summary>
        public CompileOptions()
        {
            Normalize = true;
            InterpretExclamationAsReference = false;
            InterpretCircumflexAsPower = false;
        }

        /// <summary>
        /// Normalizes expression upon compilation, making it compatible with Scripting parser.
        /// </summary>
        public bool Normalize { get; set; }

        /// <summary>
        /// Specifies whether to generate reference to other object in Excel mode when the exclamation mark operator is used.
        /// The following syntax is allowed: ObjectName!Field.
        /// </summary>
        public bool InterpretExclamationAsReference { get; set; }

        /// <summary>
        /// Specifies whether to use the circumflex operator as power (e.g. "2^10" = 1024)
        /// or bitwise xor as in C# (will evaluate "2^10" as 8).
        /// </summary>
        public bool InterpretCircumflexAsPower { get; set; }
    }
}
