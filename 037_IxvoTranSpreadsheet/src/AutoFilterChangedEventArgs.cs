/*
 * Carries an auto-filter state from before and after a change, typed as object, so handlers must
 * cast both values.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class AutoFilterChangedEventArgs : EventArgs
    {
        public AutoFilterChangedEventArgs(object oldState, object newState)
        {
            this.OldState = oldState;
            this.NewState = newState;
        }

        public object OldState { get; private set;  }

        public object NewState { get; private set; }
    }
}
