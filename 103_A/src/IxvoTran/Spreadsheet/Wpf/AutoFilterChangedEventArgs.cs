/*
 * Event arguments that carry the auto-filter state before and after a change, as untyped objects
 * fixed by the constructor.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    internal class AutoFilterChangedEventArgs : System.EventArgs
    {
        public AutoFilterChangedEventArgs(object oldState, object newState)
        {
            this.OldState = oldState;
            this.NewState = newState;
        }

        public object OldState { get; private set; }

        public object NewState { get; private set; }
    }
}
