namespace ValmeZo
{
    public class MarkdownSection
    {
        public string SectionNumber { get; set; }
    }
}
