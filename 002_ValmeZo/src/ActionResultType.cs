/*
 * Two-value enum where Done is 0, so an unset value is Done.
 */
namespace ValmeZo
{
    public enum ActionResultType
    {
        Done ,
        Info
    }
}
