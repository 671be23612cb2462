using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ValmeZo.Model
{
    /// <summary>
    /// A view model that tells when its properties change.
    /// </summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            RaiseCommandsCanExecuteChanged();
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(propertyName);

        /// <summary>
        /// Tells the commands whose state the change may alter to be asked again (none here).
        /// </summary>
        protected virtual void RaiseCommandsCanExecuteChanged() { }
    }
}
