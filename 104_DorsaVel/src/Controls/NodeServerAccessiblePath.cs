using System.Collections.Generic;
using System.Linq;
using ValmeZo;
using Sydadex.Sql;

namespace DorsaVel.Controls
{
    /// <summary>
    /// A folder or file of a registered server's tree (ControlRegisteredServerAccessiblePaths).
    /// </summary>
    public class NodeServerAccessiblePath : NodeAccessiblePath
    {
        public NodeServerAccessiblePath(AccessiblePath path, IDirectoryLocation root, IEnumerable<FileExtensions> allowedExtensions) : base(path, root, allowedExtensions)
        {
            if (!path.IsFile)
                ConstructorNodos = o => new NodeServerAccessiblePath((AccessiblePath)o, root, allowedExtensions);
        }
    }
}
