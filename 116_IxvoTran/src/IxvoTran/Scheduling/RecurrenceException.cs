using System;
using System.Web.UI;
using System.Reflection;
using Converters;

namespace IxvoTran.Scheduling
{
#pragma warning disable 1591

    /// <summary>
    /// Represents an exception in a recurring item.
    /// </summary>
    public class RecurrenceException : IStateManager
    {
        private Item _item;
        private int index;
        private bool isDeleted;
        private bool isModified;
        private StateBag _viewState;

        /// <summary>
        /// A new exception always starts not deleted; the index is kept as given and is saved and
        /// restored through view state.
        /// </summary>
        internal RecurrenceException(Item owner, int index)
        {
            _item = owner;
            this.index = index;
            isDeleted = false;
        }

        internal void MarkDeleted()
        {
            isDeleted = true;
        }

        internal int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Specifies the item that holds the information for this exception.
        /// </summary>
        public Item Item
        {
            get { return _item; }
            internal set { _item = value; }
        }

        /// <summary>
        /// Specifies whether the instance corresponding to this exception
        /// is deleted.
        /// </summary>
        public bool IsDeleted
        {
            get { return isDeleted; }
            internal set { isDeleted = value; }
        }

        /// <summary>
        /// Rebuilds the item from a registered class id through that class's parameterless
        /// constructor. If the constructor returns something that is not an Item, an Appointment is
        /// used. If the id is unknown or the class has no such constructor, the existing item is
        /// kept, and an Appointment is used only when there is none.
        /// </summary>
        internal void CreateItem(string name)
        {
            if (Schedule.classesById.ContainsKey(name))
            {
                Type type = Schedule.classesById[name].ClassType;
                System.Reflection.ConstructorInfo ctor = type.GetConstructor(
                    Type.EmptyTypes);

                if (ctor != null)
                {
                    _item = ctor.Invoke(new object[] { }) as Item;
                }
            }

            if (_item == null)
                _item = new Appointment();
        }
        
        // ViewState support
        /// <summary>
        /// Retrieves a collection that contains view state data.
        /// </summary>
        protected virtual StateBag ViewState
        {
            get
            {
                // The bag is created on first use. If tracking has already started, the new bag
                // tracks too, so values set afterwards are saved.
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (IsTrackingViewState)
                        ((IStateManager)_viewState).TrackViewState();
                }
                return _viewState;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the object is saving changes to its view state.
        /// </summary>
        public bool IsTrackingViewState
        {
            get { return isModified; }
        }

        /// <summary>
        /// Loads the saved view state.
        /// </summary>
        /// <param name="state">The saved view-state.</param>
        public virtual void LoadViewState(object state)
        {
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);

                // A key missing from the saved state leaves the current field value unchanged.
                object savedValue;

                savedValue = ViewState[ViewStateKeys.isDeleted];
                if (savedValue != null) isDeleted = (bool)savedValue;

                savedValue = ViewState[ViewStateKeys.index];
                if (savedValue != null) index = (int)savedValue;

                savedValue = ViewState[ViewStateKeys.item];
                if (savedValue != null)
                {
                    // A Pair holds the registered class id and the item's state, so the item is
                    // recreated with its saved type before its state is loaded. Bare state is
                    // loaded into the current item instead.
                    if (savedValue is Pair)
                    {
                        Pair pair = savedValue as Pair;
                        string name = pair.First.ToString();
                        CreateItem(name);

                        if (_item != null) {
                            // The recreated item starts tracking before its state is loaded, as
                            // this exception already does.
                            if (IsTrackingViewState)
                            {
                                _item.TrackViewState();
                            }
                        }

                        IxvoTran.Scheduling.WebForms.Calendar.LoadState(
                            _item, pair.Second);
                    }
                    else
                    {
                        if (_item != null) {
                            if (IsTrackingViewState)
                            {
                                _item.TrackViewState();
                            }
                        }
                        IxvoTran.Scheduling.WebForms.Calendar.LoadState(_item, savedValue);
                    }
                }
            }
        }

        /// <summary>
        /// Saves any server control view-state changes that have occurred since
        /// the time the page was posted back to the server.
        /// </summary>
        /// <returns>Returns the server control's current view state. If there is no view state
        /// associated with the control, it returns null.</returns>
        public virtual object SaveViewState()
        {
            // The deleted flag is written only when set, so loading state without the key leaves a
            // fresh instance not deleted.
            if (isDeleted)
            {
                ViewState[ViewStateKeys.isDeleted] = isDeleted;
            }

            ViewState[ViewStateKeys.index] = index;

            IStateManager savingItem = _item;
            if (savingItem != null)
            {
                Type savingItemType = _item.GetType();
                // Registered item types are saved with their class id so LoadViewState can
                // recreate the same type through CreateItem. Other types are saved as bare state
                // and loaded into whatever item already exists.
                if (Schedule.classesByType.ContainsKey(savingItemType))
                {
                    ClassEntry info = Schedule.classesByType[savingItemType];
                    ViewState[ViewStateKeys.item] = new Pair(info.ClassId, savingItem.SaveViewState());
                }
                else
                    ViewState[ViewStateKeys.item] = savingItem.SaveViewState();
            }

            if (_viewState != null)
                return ((IStateManager)_viewState).SaveViewState();

            return null;
        }

        /// <summary>
        /// Marks the starting point to begin tracking and saving changes to the view state
        /// of the server control as part of the control's ViewState
        /// property.
        /// </summary>
        public virtual void TrackViewState()
        {
            // The flag is set first so that a bag created later by the ViewState getter also
            // starts tracking.
            isModified = true;

            IxvoTran.Scheduling.WebForms.Calendar.TrackState(_viewState);
            IxvoTran.Scheduling.WebForms.Calendar.TrackState(_item);
        }
    }

#pragma warning restore 1591
}
