using System.ComponentModel;
using System.Dynamic;
using System.Reflection;

namespace DorsaVel
{
    /// <summary>
    /// A copy that keeps no copy of the source's properties: the bindings read them from the
    /// source, each edit reaches the source at once, and the source's own changes reach the
    /// bindings.
    /// </summary>
    public class TwoWayViewModelClon<T> : ViewModelClon<T>
    {
        public TwoWayViewModelClon(T source, object owner) : base(source, owner)
        {
            if (source is INotifyPropertyChanged notifier)
                notifier.PropertyChanged += (s, e) => NotifyPropertyChanged(e.PropertyName);
        }

        private PropertyInfo SourceProperty(string name) => Source?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var property = SourceProperty(binder.Name);
            if (property == null || !property.CanRead)
                return base.TryGetMember(binder, out result);
            result = property.GetValue(Source);
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            var property = SourceProperty(binder.Name);
            if (property == null || !property.CanWrite)
                return base.TrySetMember(binder, value);
            property.SetValue(Source, value);
            NotifyPropertyChanged(binder.Name);
            return true;
        }
    }
}
