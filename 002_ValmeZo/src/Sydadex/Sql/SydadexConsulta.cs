namespace Sydadex.Sql
{
    public class SydadexConsulta : ISydadexConsulta
    {
        public string Statement { get; set; }

        public SydadexConsulta() { }

        public SydadexConsulta(string statement) => Statement = statement;

        public override string ToString() => Statement;
    }
}
