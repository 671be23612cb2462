using System.Windows;

namespace DorsaVel
{
    /// <summary>
    /// The main window of a Sydadex application.
    /// </summary>
    public class MainWindowBase : Window
    {
        /// <summary>
        /// Whether the window has a document open (closing the application may then ask to save).
        /// </summary>
        public virtual bool IsAnyDocumentOpened => false;
    }
}
