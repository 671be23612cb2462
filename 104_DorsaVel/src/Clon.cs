namespace DorsaVel
{
    /// <summary>
    /// A copy of a panel's own properties for its bindings.
    /// </summary>
    public class Clon : ViewModelClon<object>
    {
        public Clon(object source) : base(source, source) { }

        public Clon(object source, object owner) : base(source, owner) { }
    }
}
