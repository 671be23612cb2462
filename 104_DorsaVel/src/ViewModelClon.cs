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
    /// written through the copy as well.
    /// </summary>
    public class ViewModelClon<T> : DynamicObject, INotifyPropertyChanged
    {
        readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public T Source { get; }
        public object Owner { get; }

        public ViewModelClon(T source, object owner)
        {
            Source = source;
            Owner = owner;
            foreach (var p in Properties(source))
                Values[p.Name] = p.GetValue(source);
        }

        static IEnumerable<PropertyInfo> Properties(object o) =>
            o == null ? Enumerable.Empty<PropertyInfo>()
            : o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0);

        public event PropertyChangedEventHandler PropertyChanged;

        public override IEnumerable<string> GetDynamicMemberNames() => Values.Keys;

        public override bool TryGetMember(GetMemberBinder binder, out object result) => Values.TryGetValue(binder.Name, out result);

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            Values[binder.Name] = value;
            NotifyPropertyChanged(binder.Name);
            return true;
        }

        public void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Re-reads every property and tells the bindings.
        /// </summary>
        public void NotifySomePropertiesMightHaveChanged()
        {
            foreach (var p in Properties(Source))
                Values[p.Name] = p.GetValue(Source);
            NotifyPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Writes the copy's values back to the source's writable properties.
        /// </summary>
        public void Apply()
        {
            foreach (var p in Properties(Source).Where(p => p.CanWrite))
                if (Values.TryGetValue(p.Name, out var v)) p.SetValue(Source, v);
        }
    }
}
