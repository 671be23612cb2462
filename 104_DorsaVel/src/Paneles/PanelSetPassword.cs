using ValmeZo.Language;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// Asks the user for the password that will protect a document.
    /// </summary>
    public class PanelSetPassword : PanelPasswordField
    {
        private PanelSetPassword() : base(Literals.DocumentPassword, Literals.DocumentPassword)
        {
        }

        public static PanelResult<string> Show() => Show(new PanelSetPassword());
    }
}
