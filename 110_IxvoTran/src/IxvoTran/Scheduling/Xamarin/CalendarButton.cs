#if XAMARIN
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// A navigation button of the Calendar; its Tag ("Previous", "Next", "DecrementView",
    /// "IncrementView") names the arrows that the platform renderers draw on it.
    /// </summary>
    public class CalendarButton : Button
    {
        public string Tag { get; set; }
    }
}
#endif
