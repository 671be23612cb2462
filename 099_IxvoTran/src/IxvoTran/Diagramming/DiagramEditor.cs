/*
 * Defines an editor control type with no behaviour beyond its base.
 */
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
    public class DiagramEditor : Editor
    {
        public DiagramEditor()
        {
        }
    }
}
