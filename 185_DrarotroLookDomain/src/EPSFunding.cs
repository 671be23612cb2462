using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class EPSFunding
    {
        public double? Amount { get; set; }
    
        public string EPSId { get; set; }
    
        public string EPSName { get; set; }
    
        public int? EPSObjectId { get; set; }
    
        public double? FundShare { get; set; }
    
        public int? FundingSourceObjectId { get; set; }
    
        public int? ObjectId { get; set; }
      
        public static class EPSFundingMetadata
        {
            public const string CaptionId = "51898";
            public const string CaptionIdPlural = "51899";
               
            public const string Amount = "51943";    
            public const string FundShare = "52060";
        }
    }
}
