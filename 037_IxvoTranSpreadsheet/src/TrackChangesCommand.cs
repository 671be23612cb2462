/*
 * Records each property change the target reports and replays those changes for undo and redo. The
 * constructor subscribes to the target's change event, and each event is stored as a change
 * object. Undo unsubscribes, then reverts the stored changes newest first. Redo reapplies them
 * oldest first. Both wrap their loops in the target's BeginInit/EndInit when the target supports
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Encapsulates a change to an object so that it can be undone/redone.
    /// </summary>
    public class TrackChangesCommand : DisposableCommand
    {
        INotifyPropertyValueChanged target;
        /// <summary>
        /// Holds changes in the order they were raised, which Undo and Redo depend on.
        /// </summary>
        List<ObjectChange> changes;

        internal TrackChangesCommand(Workbook workbook, INotifyPropertyValueChanged target)
            : base(workbook)
        {
            if (target == null)
                throw new ArgumentException(true.ToString() + "6" + 1.ToString() + '7' + 790.ToString());

            this.target = target;
            changes = new List<ObjectChange>();
            // From here on, every property change the target raises is recorded until a handler
            // removal.
            target.PropertyValueChanged += OnPropertyValueChanged;
        }

        internal override void Clean()
        {
            base.Clean();
            target.PropertyValueChanged -= OnPropertyValueChanged;
        }

        void OnPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            RegisterChange(new PropertyChange(target, e.PropertyName, e.OldValue, e.NewValue));
        }

        internal void RegisterChange(ObjectChange change)
        {
            changes.Add(change);
        }

        /// <summary>
        /// Restores the state of the changed data.
        /// </summary>
        protected internal override void Undo()
        {
            base.Undo();
            // Unsubscribing first keeps the reverts from being recorded as new changes.
            target.PropertyValueChanged -= OnPropertyValueChanged;

            BeginChange();
            // Reverse order restores the oldest value. For example, with 1→2 then 2→3, reverting
            // gives 2, then 1.
            for (int i = changes.Count - 1; i >= 0; i--)
                changes[i].Revert();
            EndChange();
        }

        protected internal override void Redo()
        {
            base.Redo();

            BeginChange();
            for (int i = 0; i < changes.Count; i++)
                changes[i].Apply();
            EndChange();
        }

        protected virtual void BeginChange()
        {
            // For a target without ISupportInitialize, the cast yields null and no batching
            // happens.
            ISupportInitialize initializable = target as ISupportInitialize;
            initializable?.BeginInit();
        }

        protected virtual void EndChange()
        {
            ISupportInitialize initializable = target as ISupportInitialize;
            initializable?.EndInit();
        }

        /// <summary>
        /// Determines whether executing the command will alter the document.
        /// </summary>
        protected internal override bool HasEffect
        {
            get
            {
                // A command that recorded nothing reports no effect.
                return changes.Count > 0;
            }
        }
    }
}
