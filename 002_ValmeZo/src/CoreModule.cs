using System;
using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class CoreModule
    {
        /// <summary>
        /// Runs an action; an exception it throws is logged, not raised.
        /// </summary>
        public static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                ex.LogException();
                return false;
            }
        }

        public static IEnumerable<T> GetEnumValues<T>() => Enum.GetValues(typeof(T)).Cast<T>();
    }
}
