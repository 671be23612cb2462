/*
 * Records property changes on a target so they can be reverted and replayed. The constructor
 * subscribes to the target's PropertyValueChanged event, and each event is stored as a
 * PropertyValueChange until OnExecuted unsubscribes, which fixes the list. Undo reverts the
 * entries from newest to oldest and Redo reapplies them from oldest to newest. Each pass is
 * wrapped in BeginInit and EndInit when the target implements ISupportInitialize.
 */
namespace IxvoTran.Charting.Commands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using IxvoTran.Charting;
    using IxvoTran.Charting.Commands;

    public class TrackChangesCommand : DisposableCommand
    {
        INotifyPropertyValueChanged target;
        List<PropertyChange> changed;

        internal TrackChangesCommand(UndoManager manager, INotifyPropertyValueChanged target) :
            base(manager)
        {
            if (target == null)
                throw new ArgumentException(StringResources.GetString(16834));

            this.target = target;
            this.changed = new List<PropertyChange>();

            // Subscribing in the constructor means every change made between creation and
            // execution is recorded.
            target.PropertyValueChanged += OnPropertyValueChanged;
        }

        internal override void OnExecuted()
        {
            base.OnExecuted();
            target.PropertyValueChanged -= OnPropertyValueChanged;
        }

        private void OnPropertyValueChanged(object sender, PropertyEventArgs e)
        {
            AddChange(new PropertyValueChange(
                this.target,
                e.PropertyName,
                e.OldValue,
                e.NewValue));
        }

        internal void AddChange(PropertyChange command)
        {
            changed.Add(command);
        }

        protected internal override void Undo()
        {
            base.Undo();
            // Unsubscribing here also covers a cancel before execution, and keeps any events
            // raised by the reverts below from being appended to the list while it is walked.
            target.PropertyValueChanged -= OnPropertyValueChanged;

            BeginChange();
            // Newest first, so a property changed from A to B and then from B to C ends back at A.
            for (int i = changed.Count - 1; i >= 0; --i)
                changed[i].Revert();
            EndChange();
        }

        protected internal override void Redo()
        {
            base.Redo();

            BeginChange();
            // Oldest first, so the same property ends at C again.
            for (int i = 0; i < changed.Count; ++i)
                changed[i].Apply();
            EndChange();
        }

        protected virtual void BeginChange()
        {
            var supportInit = this.target as ISupportInitialize;
            if (supportInit != null)
                supportInit.BeginInit();
        }

        protected virtual void EndChange()
        {
            var supportInit = this.target as ISupportInitialize;
            if (supportInit != null)
                supportInit.EndInit();
        }

        protected internal override bool HasEffect
        {
            // A command that saw no change events reports no effect.
            get { return changed.Count > 0; }
        }
    }
}
