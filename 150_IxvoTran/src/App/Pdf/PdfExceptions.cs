namespace App.Pdf
{
    /// <summary>
    /// Messages of the exceptions the PDF objects and the formatter throw.
    /// </summary>
    internal static class PdfExceptions
    {
        /// <summary>Follows the object type in the message of a wrong constructor argument.</summary>
        public const string PdfObjWrongArgsMessage = ": the parent object is missing.";
        public const string PdfHelperWrongFormatMessage = "This format code can't be used alone.";
    }
}
