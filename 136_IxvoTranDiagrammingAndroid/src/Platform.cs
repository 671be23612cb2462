/*
 * Registers the Android diagram platform services. Init must run before shared diagram code asks
 * the dependency service for an IDiagramPlatformProvider.
 */
using Android;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;

using ACFormat = Android.Graphics.Bitmap.CompressFormat;
using AGfxFact = IxvoTran.Common.Android.AndroidGraphicsFactory;
using AGfxFound = IxvoTran.Common.Android.AndroidUtilities;
using ASS = Android.OS.Build.VERSION;
using AView = Android.Views.View;
using IxvoTran.Common;
using IxvoTran.Diagramming.Controls;
using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Android
{
    public static class Platform
    {
        public static void Init()
        {
            // The flag is set first, so Initialized reads true even if the initialisation that
            // follows throws.
            Initialized = true;

            IxvoTran.Common.Android.Platform.Init();
            // Maps the shared provider interface to the Android implementation, so shared code's
            // menu item requests create AndroidMenuItem instances.
            DependencyService.Register<IDiagramPlatformProvider, AndroidDiagramPlatformProvider>();
        }

        public static bool Initialized { get; private set; }
    }
}
