using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// An open that stopped because its file was taken out of the recent files; the message says so.
    /// </summary>
    public class DeleteRecentPetitionException : Exception
    {
        public DeleteRecentPetitionException(string message) : base(message) { }
    }
}
