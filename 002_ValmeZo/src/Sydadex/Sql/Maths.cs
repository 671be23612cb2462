using System;
using System.Text;

namespace Sydadex.Sql
{
    public static class Maths
    {
        const string GuidChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        static readonly Random Rnd = new Random();

        /// <summary>
        /// A random identifier of the given length, of letters and digits.
        /// </summary>
        public static string CreateGuid(int length)
        {
            var sb = new StringBuilder(length);
            lock (Rnd)
                for (int i = 0; i < length; i++)
                    sb.Append(GuidChars[Rnd.Next(GuidChars.Length)]);
            return sb.ToString();
        }
    }
}
