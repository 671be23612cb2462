using System;

namespace DorsaVel
{
    /// <summary>
    /// Marks a property of a panel that mirrors the model's property of the same name: the panel
    /// reads it from the model when it is set (PanelBase.EstablecerViewModel) and writes it back
    /// when the changes are saved (PanelBase.GuardarCambios).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ModelPropertyAttribute : Attribute
    {
    }
}
