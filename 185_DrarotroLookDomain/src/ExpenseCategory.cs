using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class ExpenseCategory
    {
        public string Name { get; set; }
    
        public int? ObjectId { get; set; }
    
        public int? SequenceNumber { get; set; }
      
        public static class ExpenseCategoryMetadata
        {
            public const string CaptionId = "20308";
            public const string CaptionIdPlural = "50537";
               
            public const string Name = "20308";    
            public const string SequenceNumber = "50855";
        }
    }
}
