/*
 * Names the four sides, listed clockwise from Left, which is the zero default.
 */
using IxvoTran.UI.Wpf;
using System.Windows;
using System.Windows.Media.Animation;
namespace IxvoTran.UI.Wpf.Animations {
    enum AnimationSide {
        Left, Top, Right, Bottom
    }
}
