/*
 * Supplies the Android side of the diagram platform provider, inheriting the shared Android
 * behaviour and adding menu item creation; shared code reaches it through the dependency service
 * registration made in Platform.Init.
 */
using Android.Content;
using Android.Graphics;
using IxvoTran.Common.Android;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Controls;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Android.Graphics.Drawables;

namespace IxvoTran.Diagramming.Android
{
    class AndroidDiagramPlatformProvider : AndroidPlatformProvider, IDiagramPlatformProvider
    {
        #region IDiagramPlatformProvider

        public IMenuItem CreateMenuItem(ImageSource source, Size itemSize, IxvoTran.Drawing.Pen strokeColor, IxvoTran.Drawing.Brush fillBrush, Size imageSize)
        {
            // All arguments pass straight to the Android menu item, which MenuItemRenderer later
            // reads back through IMenuItem to paint the circular background and the centred
            // half-size image.
            return new AndroidMenuItem(source, itemSize, strokeColor, fillBrush, imageSize);
        }

        #endregion
    }
}
