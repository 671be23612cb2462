using System.Windows.Controls;
using DevExpress.Xpf.Ribbon;
using ValmeZo.Language;

namespace DorsaVel.Controls
{
    /// <summary>
    /// The backstage tab that saves the current document (SydadexApplication.CurrentDocument) on a
    /// registered server, with the dialog its program registered for its kind
    /// (ExtensionesDeSaveable); BeforeSave is raised first, so the program can bring the document
    /// up to date.
    /// </summary>
    public class RibbonBackstageSaveAsTab : BackstageTabItem
    {
        public event SaveEventHandler BeforeSave;

        public RibbonBackstageSaveAsTab()
        {
            var button = new Button { Content = Literals.ReportSaveOptionsInRegisteredServer };
            button.Click += (s, e) => Save();
            Content = button;
        }

        /// <summary>
        /// False when there is no document or it was not saved.
        /// </summary>
        public bool Save()
        {
            var document = SydadexApplication.CurrentDocument;
            if (document == null)
                return false;
            BeforeSave?.Invoke(this, new SaveEventArgs());
            return document.SaveAsInRegisteredServer();
        }
    }
}
