namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Defines interface for animation of the components.
    /// </summary>
    public interface ComponentAnimation
    {
        /// <summary>
        /// Stops current running animation.
        /// </summary>
        void Stop();
    }
}
