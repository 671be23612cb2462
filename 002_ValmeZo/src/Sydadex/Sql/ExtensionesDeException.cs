using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Sydadex.Sql
{
    public static class ExtensionesDeException
    {
        /// <summary>
        /// The message to show: the innermost one of a chain of wrapping exceptions (type
        /// initialization, reflection) or the exception's own.
        /// </summary>
        public static string EfectiveMessage(this Exception ex)
        {
            while ((ex is TypeInitializationException || ex is System.Reflection.TargetInvocationException || ex is AggregateException) && ex.InnerException != null)
                ex = ex.InnerException;
            return ex.Message;
        }

        /// <summary>
        /// The stack traces of the exception and its inner exceptions, outermost first.
        /// </summary>
        public static string FullStackTrace(this Exception ex)
        {
            var sb = new StringBuilder();
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e != ex) sb.AppendLine($"--> {e.GetType()}: {e.Message}");
                sb.AppendLine(e.StackTrace);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The values of the exception's Data, one "key: value" a line; null when it has none.
        /// </summary>
        public static string AdditionalInfo(this Exception ex) =>
            ex.Data.Count == 0 ? null : string.Join(Environment.NewLine, Enumerable.Cast<object>(ex.Data.Keys).Select(k => $"{k}: {ex.Data[k]}"));

        /// <summary>
        /// Writes the exception to the trace log.
        /// </summary>
        public static void LogException(this Exception ex) =>
            System.Diagnostics.Trace.TraceError("{0}: {1}{2}{3}", ex.GetType(), ex.EfectiveMessage(), Environment.NewLine, ex.FullStackTrace());

        public static XElement XElementMessage(this Exception ex) =>
            new XElement("error", new XAttribute("type", ex.GetType().Name), ex.EfectiveMessage());

        public static string ToXml(this XElement element) => element.ToString(SaveOptions.DisableFormatting);
    }
}
