using System.CodeDom.Compiler;

namespace Drarotro.Look.Domain
{
    [GeneratedCode("LookT4", "1.1")]
    public class EPSNote
    {
        public string EPSId { get; set; }
    
        public string EPSName { get; set; }
    
        public int? EPSObjectId { get; set; }
    
        public string Note { get; set; }
    
        public string NotebookTopicName { get; set; }
    
        public int? NotebookTopicObjectId { get; set; }
    
        public int? ObjectId { get; set; }
      
        public static class EPSNoteMetadata
        {
            public const string CaptionId = "51920";
            public const string CaptionIdPlural = "51920";
               
            public const string Note = "40107";
        }
    }
}
