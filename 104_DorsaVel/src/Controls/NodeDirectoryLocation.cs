using System.Collections.Generic;
using System.Linq;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel
{
    /// <summary>
    /// The root of a folder tree: the folder's subfolders and files of the allowed kinds.
    /// </summary>
    public class NodeDirectoryLocation : Nodo
    {
        public IDirectoryLocation DirectoryLocation { get; }

        public NodeDirectoryLocation(IDirectoryLocation folder, IEnumerable<FileExtensions> allowedExtensions) : this(folder, allowedExtensions, null) { }

        /// <summary>
        /// With nodeFactory, the folder's contents get the nodes it makes.
        /// </summary>
        public NodeDirectoryLocation(IDirectoryLocation folder, IEnumerable<FileExtensions> allowedExtensions, System.Func<AccessiblePath, Nodo> nodeFactory)
        {
            DirectoryLocation = folder;
            Texto = folder.Localizator;
            Icono = Recursos.BitmapImage("/Resources/img/16x16/folder.png");
            ConstructorNodos = o => nodeFactory?.Invoke((AccessiblePath)o) ?? new NodeAccessiblePath((AccessiblePath)o, folder, allowedExtensions);
            ObtenedorHijos = o => AccessiblePath.Of(folder, folder, allowedExtensions).Cast<object>();
            Comandos = new[] { ActualizarCommand };
        }
    }
}
