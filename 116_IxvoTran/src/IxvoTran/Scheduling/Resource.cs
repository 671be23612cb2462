using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.Collections;
using System.Linq;
using System.Security.Permissions;
using Converters;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a resource.
    /// </summary>
    [PersistChildren(false)]
    [TypeConverter(typeof(ResourceConverter2))]
    [ParseChildren(true)]
    public class Resource : IStateManager
    {
        string id;
        string name;
        object tag;
        bool isTracking;
        StateBag _viewState;

        /// <summary>
        /// Initializes a new instance of the <see cref="Resource"/> class.
        /// </summary>
        public Resource()
        {
            // The default id comes from UniqueIds with a prefix from the string table, so each new
            // resource starts with its own identifier until Id is set or state is loaded.
            id = UniqueIds.CreateId(StringTable.GetString(8761));
            name = "";
            this.tag = null;
        }

        /// <summary>
        /// Serializes this resource in a binary format.
        /// Called by the framework for internal purposes.
        /// </summary>
        public virtual void SaveTo(BinaryWriter writer, BinarySerializationContext context)
        {
            // The read order in LoadFrom must match this write order exactly: id, name, then tag.
            // Adding a field here means adding its read at the same position there.
            context.WriteString(id, writer);
            context.WriteString(name, writer);
            context.WriteTag(tag, writer);
        }

        /// <summary>
        /// Deserializes a resource from a binary format.
        /// Called by the framework for internal purposes.
        /// </summary>
        public virtual void LoadFrom(BinaryReader reader, BinarySerializationContext context)
        {
            // Reads fields in the order SaveTo wrote them; subclasses that override both should
            // call the base first so their own fields follow these three.
            id = context.ReadString(reader);
            name = context.ReadString(reader);
            this.tag = context.ReadTag(reader);
        }

        /// <summary>
        /// Serializes a resource to an XML node.
        /// Called by the framework for internal purposes.
        /// </summary>
        public virtual void SaveTo(XmlElement element, XmlSerializationContext context)
        {
            var childId = context.WriteString(id, "id", element);
            var childName = context.WriteString(name, "name", element);
            var childTag = context.WriteTag(this, tag, "tag", element);
        }

        /// <summary>
        /// Deserializes a resource from an XML node.
        /// Called by the framework for internal purposes.
        /// </summary>
        public virtual void LoadFrom(XmlElement element, XmlSerializationContext context)
        {
            id = context.ReadString("id", element);
            name = context.ReadString("name", element);
            this.tag = context.ReadTag(this, "tag", element);
        }

        /// <summary>
        /// Returns the name of the resource.
        /// </summary>
        public virtual string ToString(IFormatProvider provider)
        {
            return this.Name;
        }

        /// <summary>
        /// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="Resource"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <exclude />
        public override bool Equals(object obj)
        {
            // Equality compares only Id, so two instances with the same identifier count as equal
            // even if name or tag differ. A null other object yields false.
            Resource other = obj as Resource;
            if (other != null)
                return this.Id.Equals(other.Id);
            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing 
        /// algorithms and data structures such as a hash table.
        /// </summary>
        /// <returns></returns>
        /// <exclude />
        public override int GetHashCode()
        {
            // The hash comes from Id, matching Equals, so equal resources hash the same.
            return id != null ? id.GetHashCode() : 0;
        }

        /// <summary>
        /// Gets or sets the unique identifier of the resource.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the name of the receptive resource.
        /// </summary>
        [
        DefaultValue(""),
        Description("The name of the resource."),
        Category("Data")
        ]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets custom data associated with the resource.
        /// </summary>
        /// <remarks>Use this field to store custom data like a reference to a database object.
        /// Leave unchanged if not used.</remarks>
        [
        DefaultValue(null), 
        Category("Data"),
        Description("Custom data associated with the resource.")
        ]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets a dictionary of state information that allows you to save 
        /// and restore the view state of a resource across multiple requests for the same page.
        /// </summary>
        /// <exclude />
        protected virtual StateBag ViewState
        {
            get
            {
                // The bag is created lazily; if tracking already began, the new bag must be told
                // to track too, or values set now would not be saved.
                if (_viewState == null)
                {
                    _viewState = new StateBag();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_viewState).TrackViewState();
                    }
                }
                return _viewState;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a resource is saving changes to its view state.
        /// </summary>
        public bool IsTrackingViewState
        {
            get { return isTracking; }
        }

        /// <summary>
        /// Restores view-state information from a previous page request that was saved by the <see cref="SaveViewState"/> method.
        /// </summary>
        public virtual void LoadViewState(object state)
        {
            // A null state leaves the current id, name and tag unchanged.
            if (state != null)
            {
                ((IStateManager)ViewState).LoadViewState(state);

                // Each field is restored only when present, because SaveViewState skips empty
                // strings and a null tag.
                if (ViewState["Id"] != null)
                    this.id = (string)ViewState["Id"];

                if (ViewState["Name"] != null)
                    this.Name = (string)ViewState["Name"];

                if (ViewState["Tag"] != null)
                    this.Tag = ViewState["Tag"];
            }
        }

        /// <summary>
        /// Saves any state that was modified after the <see cref="TrackViewState"/> method was invoked.
        /// </summary>
        public virtual object SaveViewState()
        {
            // Fields are copied into the bag only at save time, so an empty id or name and a null
            // tag are left out of the saved state.
            if (!string.IsNullOrEmpty(this.id))
                ViewState["Id"] = this.Id;

            if (!string.IsNullOrEmpty(this.name))
                ViewState["Name"] = this.Name;
            else
                ViewState.Remove("Name");

            if (this.tag != null)
                ViewState["Tag"] = this.Tag;

            return ((IStateManager)ViewState).SaveViewState();
        }

        /// <summary>
        /// Tells a resource to track changes to its view state so that they can be stored
        /// in the <see cref="StateBag"/> object for the resource.
        /// </summary>
        public virtual void TrackViewState()
        {
            // The flag is kept so a bag created later by ViewState also starts tracking.
            isTracking = true;

            if (_viewState != null)
            {
                ((IStateManager)_viewState).TrackViewState();
            }
        }
    }

    /// <summary>
    /// Represents a strongly typed collection of Resource objects.
    /// </summary>
    public class ResourceCollection<T> : StateCollection<T> where T : Resource
    {
        /// <summary>
        /// Initializes a new instance of the IxvoTran.Scheduling.ResourceCollection<T> class.
        /// </summary>
        public ResourceCollection()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the IxvoTran.Scheduling.ResourceCollection<T> class,
        /// by specifying its initial capacity.
        /// </summary>
        public ResourceCollection(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IxvoTran.Scheduling.ResourceCollection<T> class,
        /// by copying the specified items.
        /// </summary>
        public ResourceCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Returns a schedule resource by its identifier.
        /// </summary>
        public T this[string id]
        {
            get
            {
                try
                {
                    // Returns the first item whose Id matches; when none matches, First throws and
                    // the catch turns that into null.
                    return ((IEnumerable<T>)items).First(r => r.Id == id);
                }
                catch { return default(T); }
            }
        }

        /// <summary>
        /// Registered subtypes are saved as a Pair of class id and state, so loading can recreate
        /// the same subtype; other types save their state alone.
        /// </summary>
        protected override object SaveItemViewState(T item)
        {
            var stateItem = item as IStateManager;
            if (stateItem != null)
            {
                var type = item.GetType();
                if (Schedule.classesByType.ContainsKey(type))
                    return new Pair(Schedule.classesByType[type].ClassId, stateItem.SaveViewState());
                else
                    return stateItem.SaveViewState();
            }
            else
                return null;
        }

        protected override void LoadItemViewState(object state)
        {
            if (state != null)
            {
                var pair = state as Pair;

                // Only a Pair carries a class id; any other state goes to the base loader.
                if (pair != null)
                {
                    // CreateItem falls back to T, so it does not return null here; the state is
                    // loaded before the item is added.
                    var item = CreateItem(pair.First.ToString());
                    if (item != null)
                    {
                        var stateItem = item as IStateManager;

                        if (stateItem != null)
                        {
                            stateItem.LoadViewState(pair.Second);
                            this.Add(item);
                        }
                    }
                    else
                    {
                        base.LoadItemViewState(state);
                    }
                }
                else
                    base.LoadItemViewState(state);
            }
        }

        internal T CreateItem(string classId)
        {
            // if we have a registered provider for the resource type, create that resource
            // otherwise create standard resource of type T
            var res = default(T);
            // The registered type needs a public parameterless constructor; when there is none, or
            // the instance is not a T, the plain T is created instead.
            if (Schedule.classesById.ContainsKey(classId))
            {
                var ctor = Schedule.classesById[classId].ClassType.GetConstructor(Type.EmptyTypes);
                if (ctor != null)
                    res = ctor.Invoke(new object[0]) as T;
            }

            if (res == null)
                res = Activator.CreateInstance<T>();

            return res;
        }
    }
}
