/*
 * Wraps an existing authorization so it can be shown alongside a binding configuration and a
 * directory path relative to that binding's location. Access and UserName read and write through
 * the wrapped authorization. IsValid looks up the user name in a group tree chosen on each call:
 * the current Active Directory root group when there is no configuration or it uses Windows
 * authentication, otherwise the configuration's own user list.
 */
using ValmeZo;
using Sydadex.Sql;
using System;
using System.IO;
using System.Linq;

namespace TalviRia
{
    /// <summary>
    /// Modelo de la interfaz IAuthorization
    /// </summary>
    [SerializationPriority(SerializationPriorities.AuthorizationVM)]
    internal class AuthorizationVM : IAuthorization
    {
        private readonly BindingConfiguration BindingConfiguration;
        /// <summary>
        /// Root del arbol de grupos de usuario 
        /// </summary>
        private IUserGroup RootGroup
        {
            get
            {
                if (BindingConfiguration == null || BindingConfiguration.AuthenticationMode == SydadexAuthenticationMode.Windows)
                {
                    return ActiveDirectory.CurrentUserRootGroup;
                }
                else { return BindingConfiguration.Properties.Users; }
            }
        }

        public AuthorizationVM(IAuthorization auth, BindingConfiguration binding, IDirectoryLocation dir)
        {
            Authorization = auth;
            BindingConfiguration = binding;
            RutaRelativa = dir.RelativePathFrom(binding.Location);
            // The path is given a leading backslash unless Path.IsPathRooted already reports it
            // rooted, so "Docs\A" becomes "\Docs\A".
            if (!Path.IsPathRooted(RutaRelativa))
            {
                RutaRelativa = @"\" + RutaRelativa;
            }
        }

        #region IAuthorization

        private IAuthorization _Authorization;
        /// <summary>
        /// Autorizacion actual
        /// </summary>
        public IAuthorization Authorization
        {
            get { return _Authorization; }
            set { _Authorization = value; }
        }

        /// <summary>
        /// These members store nothing themselves, so Authorization must be non-null before they
        /// are used.
        /// </summary>
        public AccessType Access { get => Authorization.Access; set => Authorization.Access = value; }

        public string UserName { get => Authorization.UserName; set => Authorization.UserName = value; }
        #endregion

        private string _RutaRelativa;

        public string RutaRelativa
        {
            get { return _RutaRelativa; }
            set { _RutaRelativa = value; }
        }

        /// <summary>
        ///Comprueba si un usuario es valido 
        /// </summary>
        public bool IsValid
        {
            get
            {
                // RootGroup is re-evaluated here, so a change to the configuration's
                // authentication mode changes which tree is searched.
                return RootGroup.Contains(UserName);
            }
        }
    }
}
