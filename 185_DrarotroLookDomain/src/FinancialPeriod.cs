using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class FinancialPeriod
    {
        public DateTime? EndDate { get; set; }
    
        public string Name { get; set; }
    
        public int? ObjectId { get; set; }
    
        public DateTime? StartDate { get; set; }
      
        public static class FinancialPeriodMetadata
        {
            public const string CaptionId = "30872";
            public const string CaptionIdPlural = "30865";
               
            public const string EndDate = "30107";    
            public const string Name = "30864";    
            public const string ObjectId = "57341";    
            public const string StartDate = "1151";
        }
    }
}
