/// <summary>
/// Holds no state; its only member is an empty internal constructor.
/// </summary>
internal class LabelLayout
{
   internal LabelLayout()
   {
   }
}
