/*
 * Holds fixed message strings about query problems; four end in a colon and space, ready for
 * appended detail.
 */
namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Class with messages for executing queries.
	/// </summary>
	static class GQueryMessages
	{
        public const string wrongSequence = "Wrong sequence: ";
        
        public const string incorrectQuery ="Incorrect query syntax: ";

		/// <summary>
		/// A complete sentence, with no trailing separator.
		/// </summary>
		public const string emptyQuery ="No query to be executed.";

        public const string problemPos = "problem at position: ";

        public const string predicateError = "Error in the following part of the query: ";
    }
}
