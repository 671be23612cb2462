using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// A folder or file of a server's folder tree: a folder shows its contents (the files of the
    /// allowed kinds); Delete removes it from the disk.
    /// </summary>
    public class NodeAccessiblePath : Nodo
    {
        public AccessiblePath AccessiblePath { get; }
        public ILocation Location => AccessiblePath.Location;
        public string FullPath => AccessiblePath.RelativePath;
        protected readonly Comando DeleteCommand;

        public NodeAccessiblePath(AccessiblePath path, IDirectoryLocation root, IEnumerable<FileExtensions> allowedExtensions)
        {
            AccessiblePath = path;
            Texto = path.Name;
            TextoDrop = path.Location?.Localizator;
            Icono = Recursos.BitmapImage(path.IsFile ? "/Resources/img/16x16/document.png" : "/Resources/img/16x16/folder.png");
            DeleteCommand = new Comando(Common.Language.Literals.Delete, _ => Delete());
            if (!path.IsFile)
            {
                ConstructorNodos = o => new NodeAccessiblePath((AccessiblePath)o, root, allowedExtensions);
                ObtenedorHijos = o => path.Children(root, allowedExtensions).Cast<object>();
            }
        }

        void Delete()
        {
            if (!UserInteraction.Question(string.Format(Common.Language.Literals.AskDeleteParameterBetweenQuotes, AccessiblePath.Name))) return;
            if (AccessiblePath.IsFile) File.Delete(Location.Localizator);
            else Directory.Delete(Location.Localizator, true);
            EliminarNodo();
        }
    }
}
