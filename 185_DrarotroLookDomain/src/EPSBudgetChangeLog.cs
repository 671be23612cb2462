using System;
using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class EPSBudgetChangeLog
    {
        public double? Amount { get; set; }
    
        public string ChangeNumber { get; set; }
    
        public DateTime? Date { get; set; }
    
        public string EPSId { get; set; }
    
        public string EPSName { get; set; }
    
        public int? EPSObjectId { get; set; }
    
        public int? ObjectId { get; set; }
    
        public string Reason { get; set; }
    
        public string Responsible { get; set; }
    
        public string Status { get; set; }
      
        public static class EPSBudgetChangeLogMetadata
        {
            public const string CaptionId = "51876";
            public const string CaptionIdPlural = "51877";
               
            public const string Amount = "51943";    
            public const string ChangeNumber = "51948";    
            public const string Date = "1086";    
            public const string EPSObjectId = "1237";    
            public const string Reason = "51947";    
            public const string Responsible = "51946";    
            public const string Status = "1152";
        }
    }
}
