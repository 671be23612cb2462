using System.Windows.Media;

namespace DorsaVel
{
    /// <summary>
    /// A name shown with its icon.
    /// </summary>
    public class NameWithIcon
    {
        public string Name { get; }
        public ImageSource Icon { get; }

        public NameWithIcon(string name, ImageSource icon)
        {
            Name = name;
            Icon = icon;
        }

        public override string ToString() => Name;
    }
}
