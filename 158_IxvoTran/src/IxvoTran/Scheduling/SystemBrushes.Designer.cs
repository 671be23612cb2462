namespace IxvoTran.Scheduling
{
    using System.Windows;
    using System.Windows.Media;
    using System.Collections.Generic;

    internal static class SystemBrushes
    {
        private static Dictionary<Color, SolidColorBrush> brushes =
            new Dictionary<Color, SolidColorBrush>();

        private static SolidColorBrush GetBrush(Color color)
        {
            SolidColorBrush brush = null;
            if (brushes.TryGetValue(color, out brush))
                return brush;

            brush = new SolidColorBrush(color);
            brushes.Add(color, brush);
            return brush;
        }

        public static System.Windows.Media.SolidColorBrush ActiveBorderBrush
        {
            get { return GetBrush(SystemColors.ActiveBorderColor); }
        }

        public static System.Windows.Media.SolidColorBrush ActiveCaptionBrush
        {
            get { return GetBrush(SystemColors.ActiveCaptionColor); }
        }

        public static System.Windows.Media.SolidColorBrush ActiveCaptionTextBrush
        {
            get { return GetBrush(SystemColors.ActiveCaptionTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush AppWorkspaceBrush
        {
            get { return GetBrush(SystemColors.AppWorkspaceColor); }
        }

        public static System.Windows.Media.SolidColorBrush ControlBrush
        {
            get { return GetBrush(SystemColors.ControlColor); }
        }

        public static System.Windows.Media.SolidColorBrush ControlDarkBrush
        {
            get { return GetBrush(SystemColors.ControlDarkColor); }
        }

        public static System.Windows.Media.SolidColorBrush ControlDarkDarkBrush
        {
            get { return GetBrush(SystemColors.ControlDarkDarkColor); }
        }

        public static System.Windows.Media.SolidColorBrush ControlLightBrush
        {
            get { return GetBrush(SystemColors.ControlLightColor); }
        }

        public static System.Windows.Media.SolidColorBrush ControlLightLightBrush
        {
            get { return GetBrush(SystemColors.ControlLightLightColor); }
        }

        public static System.Windows.Media.SolidColorBrush ControlTextBrush
        {
            get { return GetBrush(SystemColors.ControlTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush DesktopBrush
        {
            get { return GetBrush(SystemColors.DesktopColor); }
        }

        public static System.Windows.Media.SolidColorBrush GrayTextBrush
        {
            get { return GetBrush(SystemColors.GrayTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush HighlightBrush
        {
            get { return GetBrush(SystemColors.HighlightColor); }
        }

        public static System.Windows.Media.SolidColorBrush HighlightTextBrush
        {
            get { return GetBrush(SystemColors.HighlightTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush InactiveBorderBrush
        {
            get { return GetBrush(SystemColors.InactiveBorderColor); }
        }

        public static System.Windows.Media.SolidColorBrush InactiveCaptionBrush
        {
            get { return GetBrush(SystemColors.InactiveCaptionColor); }
        }

        public static System.Windows.Media.SolidColorBrush InactiveCaptionTextBrush
        {
            get { return GetBrush(SystemColors.InactiveCaptionTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush InfoBrush
        {
            get { return GetBrush(SystemColors.InfoColor); }
        }

        public static System.Windows.Media.SolidColorBrush InfoTextBrush
        {
            get { return GetBrush(SystemColors.InfoTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush MenuBrush
        {
            get { return GetBrush(SystemColors.MenuColor); }
        }

        public static System.Windows.Media.SolidColorBrush MenuTextBrush
        {
            get { return GetBrush(SystemColors.MenuTextColor); }
        }

        public static System.Windows.Media.SolidColorBrush ScrollBarBrush
        {
            get { return GetBrush(SystemColors.ScrollBarColor); }
        }

        public static System.Windows.Media.SolidColorBrush WindowBrush
        {
            get { return GetBrush(SystemColors.WindowColor); }
        }

        public static System.Windows.Media.SolidColorBrush WindowFrameBrush
        {
            get { return GetBrush(SystemColors.WindowFrameColor); }
        }

        public static System.Windows.Media.SolidColorBrush WindowTextBrush
        {
            get { return GetBrush(SystemColors.WindowTextColor); }
        }
    }
} // IxvoTran.Scheduling
