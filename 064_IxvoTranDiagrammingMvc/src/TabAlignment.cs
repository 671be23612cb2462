/*
 * Names tab placements, numbered 0, 1 and 3.
 */
namespace IxvoTran.Diagramming.Mvc
{
    public enum TabAlignment
    {
        None,
        Top,
        /// <summary>
        /// Set explicitly to 3, so value 2 has no name.
        /// </summary>
        Bottom = 3

    }
}
