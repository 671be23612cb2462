using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Keywords which can be used in expressions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Keywords
    {
        /// <summary>
        /// Represents the true literal.
        /// </summary>
        [Description("Represents the true literal.")]
        public void @true() { }
        /// <summary>
        /// Represents the false literal.
        /// </summary>
        [Description("Represents the false literal.")]
        public void @false() { }
        /// <summary>
        /// Identifies the object containing the expression.
        /// </summary>
        [Description("Identifies the object containing the expression.")]
        public void @this() { }
    }
}
