#if XAMARIN
using System.ComponentModel;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Names the item effect property that changed (ItemEffect.PropertyChanged) and whether the
    /// change is to be ignored.
    /// </summary>
    internal sealed class ItemEffectChangedEventArgs : PropertyChangedEventArgs
    {
        internal ItemEffectChangedEventArgs(string propertyName, bool ignore)
            : base(propertyName)
        {
            Ignore = ignore;
        }

        internal bool Ignore { get; }
    }
}
#endif
