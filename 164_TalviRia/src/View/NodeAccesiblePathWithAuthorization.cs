using System;
using System.Collections.Generic;
using System.Windows;
using DorsaVel;
using DorsaVel.Paneles;
using ValmeZo;
using ValmeZo.Language;

namespace TalviRia.View
{
    public class NodeAccesiblePathWithAuthorization : NodeAccessiblePath, INodeFileSystemAuthorization
    {

        public event EventHandler AuthorizationsChanged;

        /// <summary>
        /// Permissions live on directories, so a file entry resolves to the directory that contains
        /// it.
        /// </summary>
        public IDirectoryLocation DirectoryLocation
        {
            get
            {
                IDirectoryLocation location;
                if (AccessiblePath.IsFile)
                {
                    location = Location.ParentDirectory();
                }
                else
                {
                    location = (IDirectoryLocation)this.Location;
                }
                return location;
            }
        }

        public BindingConfiguration BindingConfiguration
        {
            get
            {
                return _BindingConfiguration;
            }
        }

        BindingConfiguration _BindingConfiguration;

        /// <summary>
        /// El directorio del que provienen los adhesivos (AccessiblePath) suele ser el misno root.
        /// Pero puede no serlo, en el caso de que el adhesivo sea el resultado de mostrar permisos.
        /// En cuyo caso root es un abuelo del directorio en el que esta definido el permiso.
        /// </summary>
        /// <param name="root">El directorio en el cual se busca el permiso</param>
        public NodeAccesiblePathWithAuthorization(AccessiblePath path, IDirectoryLocation root, BindingConfiguration binding, IEnumerable<FileExtensions> allowedExtensions)
            : base(path, root, allowedExtensions)
        {
            _BindingConfiguration = binding;
            // Every descendant keeps the original root rather than its own parent, which preserves
            // the grandparent relationship described above.
            base.ConstructorNodos = subpart => new NodeAccesiblePathWithAuthorization((AccessiblePath)subpart, root, binding, allowedExtensions);
            // This replaces the base command list entirely, so only manage and delete are offered.
            this.Comandos = new Comando[]{ 
                this.CreateManageAuthorizationsCommand(Literals.ManageFolderAuthorizations),
                DeleteCommand,
            };
        }

        void INodeFileSystemAuthorization.RaiseAuthorizationsChanged()
        {
            AuthorizationsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
