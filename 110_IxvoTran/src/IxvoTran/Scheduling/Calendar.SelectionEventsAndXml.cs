using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    public partial class Calendar : AbsoluteLayout
    {
        #region Events

        /// <summary>
        /// Occurs when the user changes the selection on the control.
        /// </summary>
        public event EventHandler<ItemSelectionEventArgs> ItemSelectionChanged;

        /// <summary>
        /// Occurs after the user has changed the calendar's selection.
        /// </summary>
        public event EventHandler ItemSelectionComplete;

        /// <summary>
        /// Occurs before an item is selected and gives the application a
        /// chance to modify or prohibit the change.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemSelecting;

        /// <summary>
        /// Occurs before an item is deselected and gives the application a
        /// chance to modify or prohibit the change.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> ItemDeselecting;

        /// <summary>
        /// Internal, so only code inside this assembly can subscribe.
        /// </summary>
        internal event EventHandler ItemsUpdated;

        public event EventHandler<ItemListLaneChangedEventArgs> ItemListLaneChanged;

        public event EventHandler<ItemsEventArgs> ItemsModified;

        /// <summary>
        /// Occurs before an item is displayed and allows for filtering out items
        /// that an application does not wish to be displayed.
        /// </summary>
        public event EventHandler<ItemConfirmEventArgs> FilterItem;

        public event EventHandler<RepaintEventArgs> Repaint;
        #endregion Events

        #region Members
        /// <summary>
        /// Static, so it is set once when the type is first initialized and shared by every
        /// Calendar instance.
        /// </summary>
        private static DateTime startTime = DateTime.Now;
        #endregion Members

        /// <summary>
        /// Builds the whole document in memory before writing anything.
        /// </summary>
        public async System.Threading.Tasks.Task SaveToXml(Stream stream)
        {
            XDocument document = new XDocument();
            // The schedule is written first and awaited, so the view settings are added after it
            // in the same document.
            await schedule.SaveToXml(document);
            SaveViewSettings(document, null);
            // If either save step throws, this line is never reached, so nothing is written to the
            // stream.
            document.Save(stream);
        }
    }
}
