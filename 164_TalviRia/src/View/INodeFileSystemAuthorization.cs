using ValmeZo;
using System;

namespace TalviRia.View
{
    /// <summary>
    /// Contrato que deben cumplir todos los nodos que tengan una autorización
    /// </summary>
    public interface INodeFileSystemAuthorization
    {
        /// <summary>
        /// Evento que se lanza cuando cambia alguna autorización en un nodo
        /// </summary>
        event EventHandler AuthorizationsChanged;

        /// <summary>
        /// Localizacion del nodo
        /// </summary>
        IDirectoryLocation DirectoryLocation { get; }

        /// <summary>
        /// Configuracion de la persistencia de los datos
        /// </summary>
        BindingConfiguration BindingConfiguration { get; }

        /// <summary>
        ///  Lanza el evento INodeFileSystemAuthorization.AuthorizationsChanged
        /// </summary>
        void RaiseAuthorizationsChanged();
    }
}
