using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a category in the item palette.
    /// </summary>
    public class PaletteCategory : INotifyPropertyChanged
    {
        private string title;
        private ImageSource icon;
        private bool isExpanded;
        /// <summary>
        /// The list is created once and never replaced, so Items raises no PropertyChanged; added
        /// or removed items are reported by the collection's own change events.
        /// </summary>
        private readonly ObservableCollection<DiagramItem> items = new ObservableCollection<DiagramItem>();

        /// <summary>
        /// Gets the items in this category.
        /// </summary>
        public ObservableCollection<DiagramItem> Items => items;

        /// <summary>
        /// Gets or sets the title of the category.
        /// </summary>
        public string Title
        {
            get => title;
            // The event is raised on every set, even when the value is unchanged. The looked-up
            // name must equal the property name that bindings use, or bound screens will not
            // refresh.
            set { title = value; OnPropertyChanged(ResourceStrings.GetString(51677)); }
        }

        /// <summary>
        /// Gets or sets the icon of the category.
        /// </summary>
        public ImageSource Icon
        {
            get => icon;
            set { icon = value; OnPropertyChanged(ResourceStrings.GetString(51709)); }
        }

        /// <summary>
        /// Gets or sets whether the category is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get => isExpanded;
            set { isExpanded = value; OnPropertyChanged(ResourceStrings.GetString(52613)); }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the handler is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
