namespace Sydadex.Sql
{
    public class Authorization : IAuthorization
    {
        public string UserName { get; set; }
        public AccessType Access { get; set; }
    }
}
