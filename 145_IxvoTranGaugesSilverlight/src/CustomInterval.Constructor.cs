#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
    public partial class CustomInterval
    {
        
        /// <summary>
        /// All state lives in dependency properties, so there is nothing to initialise.
        /// </summary>
        public CustomInterval()
        {
        }
    }
}
