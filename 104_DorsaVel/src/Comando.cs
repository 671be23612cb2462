using System;
using System.Windows.Input;
using System.Windows.Media;

namespace DorsaVel
{
    /// <summary>
    /// A command from delegates, with an optional caption and icon (for the bar items and buttons
    /// made from it).
    /// </summary>
    public class Comando : ICommand
    {
        readonly Action<object> Accion;
        readonly Predicate<object> PuedeEjecutar;

        public string Name { get; set; }
        public ImageSource Icono { get; set; }

        /// <summary>
        /// A command that can never run.
        /// </summary>
        public static readonly Comando ComandoDeshabilitado = new Comando(_ => { }, _ => false);

        public Comando(Action<object> accion, Predicate<object> puedeEjecutar = null)
        {
            Accion = accion;
            PuedeEjecutar = puedeEjecutar;
        }

        public Comando(string name, Action<object> accion, Predicate<object> puedeEjecutar = null) : this(accion, puedeEjecutar) => Name = name;

        event EventHandler _CanExecuteChanged;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; _CanExecuteChanged += value; }
            remove { CommandManager.RequerySuggested -= value; _CanExecuteChanged -= value; }
        }

        /// <summary>
        /// Tells the bound controls to ask again whether the command can run.
        /// </summary>
        public void RaiseCanExecuteChanged() => _CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public bool CanExecute(object parameter) => PuedeEjecutar?.Invoke(parameter) ?? true;

        public void Execute(object parameter)
        {
            if (CanExecute(parameter)) Accion(parameter);
        }

        public void Execute() => Execute(null);
    }
}
