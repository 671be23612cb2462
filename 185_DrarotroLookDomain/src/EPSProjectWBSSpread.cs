using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.0")]
    public class EPSProjectWBSSpread
    {
        public DateTime? StartDate { get; set; }     
        public DateTime? EndDate { get; set; }     
        public string PeriodType { get; set; }  
    }
}
