namespace DorsaVel
{
/// <summary>
/// What an application tells about the document its main window holds (SydadexApplication.GetDocumentInfo);
/// a program derives its own kind (BellaLin's AnalysisDocumentInfo).
/// </summary>
public class DocumentInfo
{
}
}
