namespace DorsaVel.Paneles
{
    /// <summary>
    /// How a dialog panel ended: accepted or cancelled.
    /// </summary>
    public class PanelResult
    {
        public PanelResult(bool isAccepted) => IsAccepted = isAccepted;
        public bool IsAccepted { get; }
    }

    /// <summary>
    /// How a dialog panel ended, with the value it gave when accepted.
    /// </summary>
    public class PanelResult<T> : PanelResult
    {
        public PanelResult(bool isAccepted, T value) : base(isAccepted) => Value = value;
        public T Value { get; }
    }
}
