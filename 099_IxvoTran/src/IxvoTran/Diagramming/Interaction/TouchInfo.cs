using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
    /// <summary>
    /// Represents the current state of a finger on the touch surface.
    /// </summary>
    public class TouchInfo
    {
        /// <summary>
        /// Gets the identifier of the touch.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the point at which the interaction started with the point
        /// being relative to the view.
        /// </summary>
        public Point StartPoint { get; private set; }

        /// <summary>
        /// Gets or sets the point at which the interaction currently is with the point
        /// being relative to the view.
        /// </summary>
        public Point CurrentPoint { get; set; }

        /// <summary>
        /// Gets the point at which the interaction started with the point
        /// being relative to the screen.
        /// </summary>
        public Point StartDevicePoint { get; private set; }

        /// <summary>
        /// Gets or sets the point at which the interaction currently is with the point
        /// being relative to the screen.
        /// </summary>
        public Point CurrentDevicePoint { get; set; }

        /// <summary>
        /// Internal so that only this assembly creates touch records. Id, StartPoint and
        /// StartDevicePoint are fixed once set here; the two Current points stay public settable so
        /// they can follow the finger.
        /// </summary>
        internal TouchInfo(int id, Point startPoint, Point startDevicePoint)
        {
            this.Id = id;
            this.StartPoint = startPoint;
            // Current positions begin equal to the start, so a touch that never moves reports zero
            // displacement in both view and screen coordinates.
            this.CurrentPoint = startPoint;
            this.StartDevicePoint = startDevicePoint;
            this.CurrentDevicePoint = startDevicePoint;
        }
    }
}
