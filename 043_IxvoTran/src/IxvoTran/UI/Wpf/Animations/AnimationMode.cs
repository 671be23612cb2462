/*
 * Two-value choice where an unset value defaults to Show, not Hide.
 */
using IxvoTran.UI.Wpf;
using System.Windows;
using System.Windows.Media.Animation;
namespace IxvoTran.UI.Wpf.Animations {
    enum AnimationMode {
        Show, Hide
    }
}
