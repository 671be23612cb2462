using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// An operation that stopped where the user already accepted the message shown: nothing more to show.
    /// </summary>
    public class UserAcceptedException : Exception
    {
        public UserAcceptedException(string message) : base(message) { }
    }
}
