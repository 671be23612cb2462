using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;

namespace DorsaVel
{
    /// <summary>
    /// A copy of an object's public properties that a panel binds to: edits stay in the copy until
    /// Apply writes them back to the source. The owner's [ModelProperty] properties are read and
    /// written on the owner itself, and so is every property of a copy of the owner (Clon(panel)).
    /// </summary>
    public class ViewModelClon<T> : DynamicObject, INotifyPropertyChanged
    {
        readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        readonly List<(PropertyInfo mine, PropertyInfo theirs)> ModelProperties;

        public T Source { get; }
        public object Owner { get; }

        public ViewModelClon(T source, object owner)
        {
            Source = source;
            Owner = owner;
            ModelProperties = OwnerModelProperties().ToList();
            foreach (var p in Properties(source))
                Values[p.Name] = p.GetValue(source);
            foreach (var (mine, theirs) in ModelProperties)
                if (theirs.CanRead && mine.CanWrite) mine.SetValue(owner, theirs.GetValue(source));
        }

        /// <summary>
        /// The owner's [ModelProperty] properties with the source's of the same name.
        /// </summary>
        IEnumerable<(PropertyInfo mine, PropertyInfo theirs)> OwnerModelProperties() =>
            Owner == null || Source == null || ReferenceEquals(Owner, Source) ? Enumerable.Empty<(PropertyInfo, PropertyInfo)>()
            : Owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<ModelPropertyAttribute>() != null)
                .Select(p => (p, Source.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance)))
                .Where(x => x.Item2 != null);

        static IEnumerable<PropertyInfo> Properties(object o) =>
            o == null ? Enumerable.Empty<PropertyInfo>()
            : o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0);

        public event PropertyChangedEventHandler PropertyChanged;

        public override IEnumerable<string> GetDynamicMemberNames() => Values.Keys;

        /// <summary>
        /// The owner's property of that name that bindings read and write there: its
        /// [ModelProperty] ones, or any of its own when the copy is of the owner itself (a panel
        /// bound to its own properties, whose commands read them before Apply).
        /// </summary>
        PropertyInfo OwnerProperty(string name) =>
            Owner != null && ReferenceEquals(Owner, Source) ? Properties(Owner).FirstOrDefault(p => p.Name == name)
            : ModelProperties.Select(x => x.mine).FirstOrDefault(p => p.Name == name);

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var mine = OwnerProperty(binder.Name);
            if (mine != null && mine.CanRead) { result = mine.GetValue(Owner); return true; }
            return Values.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            var mine = OwnerProperty(binder.Name);
            if (mine != null && mine.CanWrite) mine.SetValue(Owner, value);
            else Values[binder.Name] = value;
            NotifyPropertyChanged(binder.Name);
            return true;
        }

        public void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Tells the bindings to read every property again (after the panel changed its own in
        /// code); the edits kept in the copy stay.
        /// </summary>
        public void NotifySomePropertiesMightHaveChanged() => NotifyPropertyChanged(string.Empty);

        /// <summary>
        /// Writes the copy's values back to the source's writable properties.
        /// </summary>
        public void Apply()
        {
            // A copy of the owner itself wrote each edit through already.
            if (ReferenceEquals(Owner, Source)) return;
            foreach (var p in Properties(Source).Where(p => p.CanWrite))
                if (Values.TryGetValue(p.Name, out var v)) p.SetValue(Source, v);
            foreach (var (mine, theirs) in ModelProperties)
                if (mine.CanRead && theirs.CanWrite) theirs.SetValue(Source, mine.GetValue(Owner));
        }
    }
}
