namespace Drarotro.Look.Domain
{
    /// <summary>
    /// The relationship types as a P6 XML file gives them (Relationship.Type).
    /// </summary>
    public static class RelationType
    {
        public const string PR_FS = "Finish to Start";
        public const string PR_FF = "Finish to Finish";
        public const string PR_SS = "Start to Start";
        public const string PR_SF = "Start to Finish";
    }
}
