using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class FundingSource
    {
        public string Description { get; set; }
    
        public string Name { get; set; }
    
        public int? ObjectId { get; set; }
    
        public int? ParentObjectId { get; set; }
    
        public int? SequenceNumber { get; set; }
      
        public static class FundingSourceMetadata
        {
            public const string CaptionId = "51880";
            public const string CaptionIdPlural = "1747";
               
            public const string Description = "1073";    
            public const string Name = "51880";    
            public const string ParentObjectId = "51956";    
            public const string SequenceNumber = "1317";
        }
    }
}
