/*
 * Tree nodes for viewing and editing a hierarchy of users and groups. NodeRootGroup holds at most
 * one top-level group and shows it as a NodeUserGroup. Each NodeUserGroup lists its group's Users
 * as children, built by the node selector as NodeUser or NodeUserGroup. Adds, inserts and removals
 * in the tree are mirrored into the owning group's Users list. The allowEdit flag is passed down
 * each level and decides whether commands are attached.
 */
using ValmeZo;
using Sydadex.Sql;
using DorsaVel;
using DorsaVel.Controls;
using DorsaVel.Paneles;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace TalviRia.View
{
    /// <summary>
    /// Group is the list that reorganizations write into: for a group node it is the group itself,
    /// and for a user node built by NodeSelector it is the containing group.
    /// </summary>
    public abstract class NodeUserBase : Wpf.Nodo, Wpf.INodeContainer<IUserBase>, Wpf.INodeReorganizable<IUserBase>
    {
        #region Item

        private IUserBase _UserBase;
        public IUserBase Item => _UserBase;

        #endregion Item

        #region Constructor

        /// <summary>
        /// All four commands are always created, but ComandoSup and ComandoDobleClick are set only
        /// when editing is allowed. Subclasses decide which commands appear in Comandos.
        /// </summary>
        public NodeUserBase(IUserBase userBase, IUserGroup group, bool allowEdit)
        {
            DeleteUserBaseCommand = new(Literals.Delete, o => Delete());
            NewUserCommand = new(Literals.NewUser, o => NewUser());
            NewGroupCommand = new(Literals.NewGroup, o => NewGroup());
            PropertiesCommand = new(Literals.Properties, o => Properties());
            _UserBase = userBase;
            AllowEditUsers = allowEdit;
            Group = group;
            if (allowEdit)
            {
                ComandoSup = DeleteUserBaseCommand;
                ComandoDobleClick = PropertiesCommand;
            }
            ConstructorNodos = NodeSelector;
        }

        #endregion Constructor

        #region AllowEditUsers

        protected readonly bool AllowEditUsers;

        #endregion AllowEditUsers

        #region Group

        protected IUserGroup Group;

        #endregion Group

        #region DeleteUserBaseCommand

        protected readonly Comando DeleteUserBaseCommand;

        #endregion DeleteUserBaseCommand

        #region NewUserCommand

        protected readonly Comando NewUserCommand;

        #endregion NewUserCommand

        #region NewGroupCommand

        protected readonly Comando NewGroupCommand;

        #endregion NewGroupCommand

        #region PropertiesCommand

        protected readonly Comando PropertiesCommand;

        #endregion PropertiesCommand

        #region NewUser

        internal void NewUser()
        {
            User user = new();
            // The user is handed to DropItem only after PanelUser.Show returns true.
            if (PanelUser.Show(user))
            {
                this.DropItem(user);
            }
        }

        #endregion NewUser

        #region NewGroup

        internal void NewGroup()
        {
            UserGroup group = new();
            string Name = PanelCampoTexto.PreguntarTexto(Literals.Name, Literals.Group);
            // A null or empty name cancels, and the group created above is then discarded.
            if (Name.IsNotNullOrEmpty())
            {
                group.Name = Name;
                this.DropItem(group);
            }
        }

        #endregion NewGroup

        #region Properties

        protected abstract void Properties();

        #endregion Properties

        #region Delete

        private void Delete()
        {
            if (UserInteraction.Question(string.Format(Literals.AskDeleteParameterBetweenQuotes, Texto)))
            {
                // A node directly under NodeRootGroup holds the group stored in RootGroup, not in
                // a Users list. It is removed by clearing RootGroup and refreshing the parent;
                // other nodes are detached from their parent node.
                if (NodoPadre is NodeRootGroup)
                {
                    ((NodeRootGroup)NodoPadre).RootGroup = null;
                    NodoPadre.Actualizar();
                }
                else
                {
                    this.RemoveFromParent();
                }
            }
        }

        #endregion Delete

        #region NodeSelector

        private Nodo NodeSelector(object obj)
        {
            Nodo result;
            // IUser is tested first, so an object implementing both interfaces becomes a user
            // node. A child group gets a NodeUserGroup whose Group is that child. A child user
            // shares this node's Group. Any other type throws NotImplementedException.
            if (obj is IUser)
            {
                result = new NodeUser((IUser)obj, Group, AllowEditUsers);
            }
            else
            if (obj is IUserGroup)
            {
                result = new NodeUserGroup((IUserGroup)obj, AllowEditUsers);
            }
            else
            { throw new NotImplementedException(); }
            return result;
        }

        #endregion NodeSelector

        #region AddItemInModel

        public void AddItemInModel(IUserBase item)
        {
            Group.Users.Add(item);
        }

        #endregion AddItemInModel

        #region InsertItemInModel

        public void InsertItemInModel(IUserBase item, IUserBase indexItem)
        {
            // The item takes indexItem's current position, and indexItem moves one place later.
            Group.Users.Insert(Group.Users.IndexOf(indexItem), item);
        }

        #endregion InsertItemInModel

        #region RemoveItemFromModel

        public void RemoveItemFromModel(IUserBase item)
        {
            Group.Users.Remove(item);
        }

        #endregion RemoveItemFromModel
    }

    public class NodeRootGroup : Nodo
    {
        #region RootGroup

        private IUserGroup _RootGroup;

        public IUserGroup RootGroup
        {
            get => _RootGroup;
            set => _RootGroup = value;
        }

        #endregion RootGroup

        #region Constructor

        public NodeRootGroup() : this(null)
        { }

        public NodeRootGroup(IUserGroup group) : this(group, true)
        { }

        public NodeRootGroup(IUserGroup group, bool allowEdit)
        {
            // New Group is enabled only while no root group exists, which keeps the tree to a
            // single top-level group.
            NewGroupCommand = new(Literals.NewGroup,
                o => NewGroup(),
                o => RootGroup is null);
            RootGroup = group;
            if (allowEdit)
            {
                Comandos = new[] { NewGroupCommand };
            }
            // SkipNulls yields no child when RootGroup is null, so the node then shows nothing
            // beneath it.
            ObtenedorHijos = o => new[] { RootGroup }.SkipNulls();
            ConstructorNodos = g => new NodeUserGroup((IUserGroup)g, allowEdit);
            MostrarComoPadre = false;
            AutoExpandir = true;
            AutoLeerHijos = true;
        }

        #endregion Constructor

        #region NewGroupCommand

        private readonly Comando NewGroupCommand;

        #endregion NewGroupCommand

        #region NewGroup

        private void NewGroup()
        {
            UserGroup group = new();
            string Name = PanelCampoTexto.PreguntarTexto(Literals.Name, Literals.Group);
            if (Name.IsNotNullOrEmpty())
            {
                group.Name = Name;
                RootGroup = group;
                Actualizar();
            }
        }

        #endregion NewGroup
    }

    public class NodeUserGroup : NodeUserBase
    {
        #region Constructor

        /// <summary>
        /// The group is passed both as the item and as Group, so children dropped onto this node go
        /// into this group's Users.
        /// </summary>
        public NodeUserGroup(IUserGroup group, bool allowEdit) : base(group, group, allowEdit)
        {
            RefreshView();
            ObtenedorHijos = o => group.Users;
            Icono = Wpf.Recursos.BitmapImage("/Resources/img/16x16/folder.png");
            if (allowEdit)
            {
                Comandos = new[] { NewUserCommand, NewGroupCommand, DeleteUserBaseCommand };
            }
            AutoExpandir = true;
            AutoLeerHijos = true;
        }

        #endregion Constructor

        #region RefreshView

        public void RefreshView()
        {
            Texto = Item.Name;
        }

        #endregion RefreshView

        #region Properties

        protected override void Properties()
        {
            // Replaces the name with whatever the text prompt returns, unless the result is empty.
            string Name = PanelCampoTexto.PreguntarTexto(Literals.Name, Literals.Group, Item.Name);
            if (Name.IsNotNullOrEmpty())
            {
                Item.Name = Name;
            }
            // RefreshView runs even when the prompt is cancelled; it then re-shows the unchanged
            // name.
            RefreshView();
        }

        #endregion Properties
    }
}
