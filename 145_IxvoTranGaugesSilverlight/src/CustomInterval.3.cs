namespace IxvoTran.Gauges.Silverlight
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
