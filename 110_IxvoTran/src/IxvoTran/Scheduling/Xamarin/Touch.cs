#if XAMARIN
namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The ids of the touches that the platforms report without a pointer id of their own: a
    /// finger (the first pointer) and a long press (no pointer, as a hold gesture carries none).
    /// </summary>
    public static class Touch
    {
        public const int TouchSourceFinger = 0;
        public const int TouchSourceLongPress = -1;
    }
}
#endif
