namespace ValmeZo
{
    /// <summary>
    /// What can have documentation of its own: a dashboard, its reports, folders and sheets, a
    /// user's business item. Where such documentation is kept stands nowhere (a catalog's stands at
    /// its DocumentationUrl), so none of them is documented: see ExtensionesDeDocumentable.
    /// </summary>
    public interface IDocumentable
    {
    }
}
