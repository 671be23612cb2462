/// <summary>
/// The static class PanelAutorizacionesCarpeta imports (using static); nothing of it is used.
/// </summary>
internal static class MyCommonExtensions
{
}
