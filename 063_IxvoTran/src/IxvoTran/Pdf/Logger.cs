/*
 * Appends text lines to one file path held in static state shared by the whole process. Log writes
 * nothing until logging is enabled, and EnableLogging sets both the flag and the path.
 */
using System.IO;
using System.Text;

namespace IxvoTran.Pdf
{
    public class Logger
    {
        private static bool fj;
        private static string fk;
        public static void EnableLogging(string logFilePath)
        {
            LoggingEnabled = true;
            LogFilePath = logFilePath;
        }

        public static void Log(string message)
        {
            if (LoggingEnabled)
            {
                // Opens, appends in UTF-8 and closes the file on every call, so each message is
                // flushed at once.
                using (StreamWriter writer = new StreamWriter(LogFilePath, true,System.Text.Encoding.UTF8))
                {
                    writer.WriteLine(message);
                }
                
            }
        }
        public static bool LoggingEnabled
        {
            get { return fj; }
            set { fj = value; }
        }

        public static string LogFilePath
        {
            get { return fk; }
            set { fk = value; }
        }
    }
}
