using System.Windows;

namespace DorsaVel
{
    public static class SystemClipboard
    {
        public static void Copy(string text)
        {
            if (text != null) Clipboard.SetText(text);
        }

        public static void Copy(DataObject data) => Clipboard.SetDataObject(data, true);
    }
}
