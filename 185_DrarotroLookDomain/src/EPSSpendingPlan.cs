using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class EPSSpendingPlan
    {
        public double? BenefitPlan { get; set; }
    
        public DateTime? Date { get; set; }
    
        public string EPSId { get; set; }
    
        public string EPSName { get; set; }
    
        public int? EPSObjectId { get; set; }
    
        public int? ObjectId { get; set; }
    
        public double? SpendingPlan { get; set; }
      
        public static class EPSSpendingPlanMetadata
        {
            public const string CaptionId = "51908";
            public const string CaptionIdPlural = "51909";
               
            public const string BenefitPlan = "52150";    
            public const string Date = "1086";    
            public const string EPSObjectId = "1237";    
            public const string SpendingPlan = "2906";
        }
    }
}
