using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Paneles
{
    /// <summary>
    /// The content of a dialog window (VentanaBase): a title, OK and Cancel buttons, a start size,
    /// and the model it edits. EstablecerViewModel reads the panel's [ModelProperty] properties from
    /// the model and binds the panel to a copy of the model (or to the model itself); GuardarCambios
    /// writes both back.
    /// </summary>
    public class PanelBase : UserControl
    {
        public string Titulo { get; }
        public string HelpId { get; }
        public bool IsWidthSizable { get; set; } = true;
        public bool IsHeightSizable { get; set; } = true;
        public bool MostrarBtnAceptar { get; set; } = true;
        public bool MostrarBtnCancelar { get; set; } = true;
        public bool AcceptIconVisible { get; set; } = true;
        public Size StartSize { get; set; } = Size.Empty;
        /// <summary>
        /// The window takes the panel's size, whatever its start size.
        /// </summary>
        public bool IsAutoSizeVentana { get; set; }
        public object Modelo { get; private set; }
        /// <summary>
        /// The copy of the model that the panel's bindings edit (its DataContext).
        /// </summary>
        public object ViewModelClon { get; protected set; }
        /// <summary>
        /// The ribbon the window shows above the panel.
        /// </summary>
        public UIElement Ribbon { get; set; }

        public PanelBase() { }

        public PanelBase(string titulo, string helpId = null)
        {
            Titulo = titulo;
            HelpId = helpId;
        }

        PropertyInfo[] ModelProperties() =>
            GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<ModelPropertyAttribute>() != null).ToArray();

        /// <summary>
        /// Edits a model: with directo the panel binds to the model itself, else to a copy that
        /// GuardarCambios writes back.
        /// </summary>
        public void EstablecerViewModel(object modelo, bool directo = false)
        {
            Modelo = modelo;
            foreach (var p in ModelProperties())
            {
                var mp = modelo?.GetType().GetProperty(p.Name);
                if (mp != null && mp.CanRead && p.CanWrite) p.SetValue(this, mp.GetValue(modelo));
            }
            ViewModelClon = directo ? null : new Clon(modelo, this);
            DataContext = ViewModelClon ?? modelo;
        }

        /// <summary>
        /// Saves the edits into the model; false keeps the window open.
        /// </summary>
        public virtual bool GuardarCambios()
        {
            (DataContext as ViewModelClon<object>)?.Apply();
            if (Modelo != null)
                foreach (var p in ModelProperties())
                {
                    var mp = Modelo.GetType().GetProperty(p.Name);
                    if (mp != null && mp.CanWrite && p.CanRead) mp.SetValue(Modelo, p.GetValue(this));
                }
            return true;
        }

        public static bool MostrarVentana(PanelBase panel) => VentanaBase.MostrarVentana(panel);

        /// <summary>
        /// Reads the panel's properties again into its bindings' copy.
        /// </summary>
        public void NotifySomePropertiesMightHaveChanged() => ExtensionesDeFrameworkElement.NotifySomePropertiesMightHaveChanged(this);

        /// <summary>
        /// Closes the window that shows the panel.
        /// </summary>
        public void Close() => Window.GetWindow(this)?.Close();

        /// <summary>
        /// Accepts as the window's OK button does: saves the changes and closes the window with a
        /// true result, unless the panel refuses.
        /// </summary>
        public void Aceptar()
        {
            if (GuardarCambios() && Window.GetWindow(this) is Window window) window.DialogResult = true;
        }
    }
}
