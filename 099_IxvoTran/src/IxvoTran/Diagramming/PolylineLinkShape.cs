#if WINFORMS
using System.Drawing.Drawing2D;
#elif WPF
using System.Windows;
#elif UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
#endif

namespace IxvoTran.Diagramming
{
    internal class PolylineLinkShape : LinkShapeBase
    {
        internal static PolylineLinkShape instance = new PolylineLinkShape();

		/// <summary>
		/// Checks if this instance is adjustable.
		/// </summary>
		/// <returns></returns>
		public override bool CanModifyLink(DiagramLink l)
        {
            return l.SegmentCount == 1;
        }
    }
}
