/*
 * Describes one extra command for the message box by wrapping a Comando. The constructor reads the
 * command's Icono and Name into Icon and ToolTip, so the command must not be null; both stay
 * settable afterwards. CloseMessageBoxOnExecute starts false, so the box stays open when the
 * command runs unless a caller sets it.
 */
using System;
using System.Windows.Media;

namespace DorsaVel
{
    public class DorsaVelMessageBoxComandInfo
    {
        private Boolean _CloseMessageBoxOnExecute;
        private String _ToolTip;
        private ImageSource _Icon;
        private Comando _Command;

        public Boolean CloseMessageBoxOnExecute
        {
            get
            {
                return _CloseMessageBoxOnExecute;
            }

            set
            {
                _CloseMessageBoxOnExecute = value;
            }
        }
        public String ToolTip
        {
            get
            {
                return _ToolTip;
            }

            set
            {
                _ToolTip = value;
            }
        }
        public ImageSource Icon
        {
            get
            {
                return _Icon;
            }

            set
            {
                _Icon = value;
            }
        }
        public Comando Command => _Command;

        public DorsaVelMessageBoxComandInfo(Comando command)
        {
            _Command = command;
            this.Icon = command.Icono;
            this.ToolTip = command.Name;
        }
    }
}
