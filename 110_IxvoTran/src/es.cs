/// <summary>
/// The lookup that IxvoTran.Scheduling.Resources reads its resource names through. The table it
/// reads is not part of this source, so it decodes nothing: it hands back the number it is given.
/// </summary>
internal static class es
{
    public static string cyi(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
