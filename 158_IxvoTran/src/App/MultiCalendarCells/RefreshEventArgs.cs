/*
 * Carries the arguments of a refresh request: an UpdateType naming what to refresh and an optional
 * parameter, both fixed at construction and exposed read-only.
 */
using System;
using IxvoTran.Scheduling;
namespace App.MultiCalendarCells {
    internal class RefreshEventArgs : System.EventArgs {
        private UpdateType updateType;
        private object parameter;
        internal RefreshEventArgs(
          UpdateType updateType, 
          object parameter) {
            this.updateType = updateType;
            this.parameter = parameter; }

        public UpdateType Type {
            get {  return this.updateType; }
        }

        public object Parameter {
            get {  return this.parameter; }
        }
    }
}
