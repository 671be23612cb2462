/*
 * Tree node for a folder that can carry authorizations, with a manage-authorizations command
 * placed ahead of the inherited commands. Its children are built as
 * NodeAccesiblePathWithAuthorization nodes that share this folder as root, along with the same
 * binding and extension filter. A folder holding a sydadex.site entry gets a network-folder icon.
 * When the entry is missing both here and through FindOut, the node gets a command that creates
 * the entry and then refreshes the parent node.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Paneles;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalviRia.View
{
    public class NodoCarpetaConPermisos : NodeDirectoryLocation, INodeFileSystemAuthorization
    {
        public event EventHandler AuthorizationsChanged;

        IDirectoryLocation INodeFileSystemAuthorization.DirectoryLocation
        {
            get
            {
                return this.DirectoryLocation;
            }
        }

        /// <summary>
        /// Name of the marker entry whose presence inside a folder selects the network icon.
        /// </summary>
        public const string SydadexSiteMark = "sydadex.site";

        ValmeZo.BindingConfiguration _BindingConfiguration;
        ValmeZo.BindingConfiguration INodeFileSystemAuthorization.BindingConfiguration
        {
            get
            {
                return _BindingConfiguration;
            }
        }

        protected readonly Comando ConvertirCarpetaWebCommand;

        public NodoCarpetaConPermisos(IDirectoryLocation carpeta, BindingConfiguration binding, IEnumerable<FileExtensions> allowedExtensions)
            : base(carpeta, allowedExtensions)
        {
            ConvertirCarpetaWebCommand = new Comando(Literals.ConvertToWebFolder, o => ConvertirCarpetaWeb());
            Texto = carpeta.Localizator;
            MostrarComoPadre = true;
            _BindingConfiguration = binding;
            // Children pass the same root on to their own children, so carpeta stays the root at
            // every depth.
            base.ConstructorNodos = o => new NodeAccesiblePathWithAuthorization((Common.AccessiblePath)o, carpeta, binding, allowedExtensions);
            Comandos = new Comando[] { this.CreateManageAuthorizationsCommand(ValmeZo.Language.Literals.ManageAuthorizations) }.Concat(this.Comandos);
            if (carpeta.Combine(SydadexSiteMark).Exists())
            {
                this.Icono = (System.Windows.Media.ImageSource)Recursos.BitmapImage("/Resources/img/16x16/folder_closed_network.png");
            }
            else if (carpeta.FindOut(SydadexSiteMark) is null)
            {
                AddComando(ConvertirCarpetaWebCommand);
            }
        }

        /// <summary>
        /// With a null binding, the folder panel opened from this node takes its Active Directory
        /// branches.
        /// </summary>
        public NodoCarpetaConPermisos(IDirectoryLocation carpeta, IEnumerable<FileExtensions> extensionsFilter)
            : this(carpeta, binding: null, extensionsFilter)
        {
        }

        void INodeFileSystemAuthorization.RaiseAuthorizationsChanged()
        {
            AuthorizationsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ConvertirCarpetaWeb()
        {
            this.DirectoryLocation.Combine(SydadexSiteMark).CreateIfNotExists();
            this.NodoPadre.Actualizar();
        }
    }
}
