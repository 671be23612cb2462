namespace ValmeZo
{
    public static class ExtensionesDeIContainer
    {
        /// <summary>
        /// The report to put in the container for one read from another document: a copy with its
        /// own identifiers, so importing a file twice gives two reports.
        /// </summary>
        public static Report ImportReport(this IContainer<IReportBase> container, Report report) => report.Copy();
    }
}
