using System;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Tells the user something or asks: through the handler the running application registers
    /// (a message box), or, without one, on the console (questions then answer their default).
    /// </summary>
    public static class UserInteraction
    {
        /// <summary>
        /// Shows a message and gives the user's answer.
        /// </summary>
        public static Func<Message, QuestionResult> Handler { get; set; }

        static QuestionResult Show(Message msg, QuestionResult consoleAnswer)
        {
            if (Handler != null) return Handler(msg);
            Console.Error.WriteLine(msg.FullMessage());
            return consoleAnswer;
        }

        public static void Box(string text) => Show(new Message(text, MessageType.Info), QuestionResult.Yes);

        public static void Box(Exception ex) => Show(new Message(ex), QuestionResult.Yes);

        public static void Box(this string text, Exception ex) => Show(new Message(text, ex), QuestionResult.Yes);

        public static void BoxWarning(string text) => Show(new Message(text, MessageType.Warning), QuestionResult.Yes);

        public static void BoxError(string text) => Show(new Message(text, MessageType.Error), QuestionResult.Yes);

        /// <summary>
        /// A question of several lines (one paragraph a line).
        /// </summary>
        public static bool Question(System.Collections.Generic.IEnumerable<string> lines) => Question(string.Join(Environment.NewLine + Environment.NewLine, lines));

        /// <summary>
        /// A question that may also be cancelled: true only when answered yes (with warning, shown
        /// as a warning).
        /// </summary>
        public static bool PreguntaCancelable(string text, bool warning) =>
            Show(new Message(text, warning ? MessageType.WarningQuestion : MessageType.YesNoQuestion, true), QuestionResult.Cancel) == QuestionResult.Yes;

        public static bool Question(string text) => Show(new Message(text, MessageType.YesNoQuestion), QuestionResult.No) == QuestionResult.Yes;

        public static bool WarningQuestion(string text) => Show(new Message(text, MessageType.WarningQuestion), QuestionResult.No) == QuestionResult.Yes;

        /// <summary>
        /// A yes/no question that may also be cancelled.
        /// </summary>
        public static QuestionResult PreguntaCancelable(string text) => Show(new Message(text, MessageType.YesNoQuestion, true), QuestionResult.Cancel);
    }
}
