namespace DorsaVel
{
    public class SelectFolderDialogOptions : FileDialogOptions
    {
    }
}
