#if XAMARIN
/// <summary>
/// The Calendar's internal state read as cvt; no file reads any member of it.
/// </summary>
internal sealed class k
{
}
#endif
