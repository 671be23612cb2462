/*
 * Names four rectangle corners in clockwise order; an unset value defaults to TopLeft.
 */
using IxvoTran.UI.Wpf;
using System.Windows;
using System.Windows.Media.Animation;
namespace IxvoTran.UI.Wpf.Animations {
    enum AnimationCorner {
        TopLeft, TopRight, BottomRight, BottomLeft
    }
}
