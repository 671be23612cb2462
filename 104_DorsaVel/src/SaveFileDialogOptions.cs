namespace DorsaVel
{
    public class SaveFileDialogOptions : FileDialogOptions
    {
        public string DefaultFileName { get; set; }
    }
}
