namespace Drarotro.Look.Domain
{
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Resource Curve Values
    /// Resource curve values represents resource curves at 0 through 100 percent, according to a preset distribution pattern.
    /// </summary>
    [GeneratedCode("LookT4", "1.0")]
    public class ResourceCurveValues
    {
        /// <summary>
        /// 0 % Complete
        /// Value for 0 percent complete
        /// </summary>
        public Nullable<double> Value0 { get; set; }
        
        /// <summary>
        /// 5 % Complete
        /// Value for 5 percent complete
        /// </summary>
        public Nullable<double> Value5 { get; set; }
        
        /// <summary>
        /// 10 % Complete
        /// Value for 10 percent complete
        /// </summary>
        public Nullable<double> Value10 { get; set; }
        
        /// <summary>
        /// 15 % Complete
        /// Value for 15 percent complete
        /// </summary>
        public Nullable<double> Value15 { get; set; }
        
        /// <summary>
        /// 20 % Complete
        /// Value for 20 percent complete
        /// </summary>
        public Nullable<double> Value20 { get; set; }
        
        /// <summary>
        /// 25 % Complete
        /// Value for 25 percent complete
        /// </summary>
        public Nullable<double> Value25 { get; set; }
        
        /// <summary>
        /// 30 % Complete
        /// Value for 30 percent complete
        /// </summary>
        public Nullable<double> Value30 { get; set; }
        
        /// <summary>
        /// 35 % Complete
        /// Value for 35 percent complete
        /// </summary>
        public Nullable<double> Value35 { get; set; }
        
        /// <summary>
        /// 40 % Complete
        /// Value for 40 percent complete
        /// </summary>
        public Nullable<double> Value40 { get; set; }
        
        /// <summary>
        /// 45 % Complete
        /// Value for 45 percent complete
        /// </summary>
        public Nullable<double> Value45 { get; set; }
        
        /// <summary>
        /// 50 % Complete
        /// Value for 50 percent complete
        /// </summary>
        public Nullable<double> Value50 { get; set; }
        
        /// <summary>
        /// 55 % Complete
        /// Value for 55 percent complete
        /// </summary>
        public Nullable<double> Value55 { get; set; }
        
        /// <summary>
        /// 60 % Complete
        /// Value for 60 percent complete
        /// </summary>
        public Nullable<double> Value60 { get; set; }
        
        /// <summary>
        /// 65 % Complete
        /// Value for 65 percent complete
        /// </summary>
        public Nullable<double> Value65 { get; set; }
        
        /// <summary>
        /// 70 % Complete
        /// Value for 70 percent complete
        /// </summary>
        public Nullable<double> Value70 { get; set; }
        
        /// <summary>
        /// 75 % Complete
        /// Value for 75 percent complete
        /// </summary>
        public Nullable<double> Value75 { get; set; }
        
        /// <summary>
        /// 80 % Complete
        /// Value for 80 percent complete
        /// </summary>
        public Nullable<double> Value80 { get; set; }
        
        /// <summary>
        /// 85 % Complete
        /// Value for 85 percent complete
        /// </summary>
        public Nullable<double> Value85 { get; set; }
        
        /// <summary>
        /// 90 % Complete
        /// Value for 90 percent complete
        /// </summary>
        public Nullable<double> Value90 { get; set; }
        
        /// <summary>
        /// 95 % Complete
        /// Value for 95 percent complete
        /// </summary>
        public Nullable<double> Value95 { get; set; }
        
        /// <summary>
        /// 100 % Complete
        /// Value for 100 percent complete
        /// </summary>
        public Nullable<double> Value100 { get; set; }
    }
}
