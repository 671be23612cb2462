/*
 * Holds one recorded property change that can be replayed or undone by writing the new or the
 * original value back through reflection. TrackChangesCommand stores these entries and calls
 * Revert and Apply on them.
 */
using System.Reflection;

abstract class PropertyChange
{
    protected PropertyChange()
    {
    }

    public abstract void Apply();
    public abstract void Revert();
}

class PropertyValueChange : PropertyChange
{
    object target;
    string property;
    object originalValue;
    object newValue;

    public PropertyValueChange(object target, string property, object originalValue, object newValue)
    {
        this.target = target;
        this.property = property;
        this.originalValue = originalValue;
        this.newValue = newValue;
    }

    public override void Apply()
    {
        // The lookup includes non-public instance properties, and a property without a setter is
        // skipped silently.
        var prop = target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
        if (prop.CanWrite)
            prop.SetValue(target, newValue);
    }

    public override void Revert()
    {
        var prop = target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
        if (prop.CanWrite)
            prop.SetValue(target, originalValue);
    }
}
