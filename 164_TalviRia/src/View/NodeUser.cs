/*
 * Tree node for a single IUser that refuses child nodes in every case and offers a delete command
 * only when editing is allowed. Opening its properties shows the user panel, and the label is
 * rebuilt only if that panel returns true.
 */
using ValmeZo;
using ValmeZo.Language;
using DorsaVel;

namespace TalviRia.View
{
    public class NodeUser : NodeUserBase, INodeContainerRejectChildren<IUserBase>
    {
        public IUser User
        {
            get
            {
                return (IUser)Item;
            }
        }

        private bool _RejectChildrenByDefault;
        public bool RejectChildrenByDefault
        {
            get
            {
                return _RejectChildrenByDefault;
            }
        }

        private bool _RejectChildrenInAnyCase;
        public bool RejectChildrenInAnyCase
        {
            get
            {
                return _RejectChildrenInAnyCase;
            }
        }

        public NodeUser(IUser user, IUserGroup group, bool allowEdit)
            : base(user, group, allowEdit)
        {
            // Neither flag has a setter, so both stay true for the node's lifetime.
            _RejectChildrenByDefault = true;
            _RejectChildrenInAnyCase = true;
            RefreshView();
            Icono = Recursos.BitmapImage("/Resources/img/16x16/user1.png");
            if (allowEdit)
            {
                Comandos = new Comando[] { DeleteUserBaseCommand };
            }
        }

        private void RefreshView()
        {
            // For FullName "X Y" and Name "xy" the label becomes "X Y (xy)".
            Texto = string.Format("{0} ({1})", User.FullName, User.Name);
        }

        protected override void Properties()
        {
            if (PanelUser.Show(User))
            {
                RefreshView();
            }
        }
    }
}
