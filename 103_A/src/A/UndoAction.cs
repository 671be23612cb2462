/*
 * Represents undoable steps as objects with Redo and Undo. PropertyChangeAction remembers a
 * target, a property name and the old and new values, and writes one or the other back through
 * reflection.
 */
using System.Reflection;
using System.Windows;

namespace A
{
    internal abstract class UndoAction
    {
        public abstract void Redo();
        public abstract void Undo();
    }

    internal class PropertyChangeAction : UndoAction
    {
        private object target;
        private string propertyName;
        private object oldValue,
                       newValue;

        public PropertyChangeAction(object target, string propertyName, object oldValue, object newValue)
        {
            this.target = target;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public override void Redo()
        {
            // The property is looked up on the target's runtime type on every call, whether public
            // or not. A property without a setter is left as it is.
            PropertyInfo prop = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (prop.CanWrite)
                prop.SetValue(target, newValue, null);
        }

        public override void Undo()
        {
            var prop = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (prop.CanWrite)
                prop.SetValue(target, oldValue, null);
        }
    }
}
