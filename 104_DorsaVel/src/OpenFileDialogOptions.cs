namespace DorsaVel
{
    public class OpenFileDialogOptions : FileDialogOptions
    {
        public bool IsMultiselect { get; set; }
        public bool CheckFileExists { get; set; } = true;
    }
}
