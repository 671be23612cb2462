using System;
using System.Collections.Generic;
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

        /// <summary>
        /// A command that is checked while the source's property holds the value (one choice of
        /// several, shown as a check item).
        /// </summary>
        public Comando(object checkSource, string checkProperty, object checkValue, string name, Action<object> accion) : this(name, accion)
        {
            CheckSource = checkSource;
            CheckProperty = checkProperty;
            CheckValue = checkValue;
        }

        /// <summary>
        /// A command that opens a submenu of others (enabled while it can run).
        /// </summary>
        public Comando(string name, IEnumerable<Comando> subComandos) : this(name, null, subComandos) { }

        public Comando(string name, Predicate<object> puedeEjecutar, IEnumerable<Comando> subComandos) : this(name, _ => { }, puedeEjecutar) => SubComandos = subComandos;

        public IEnumerable<Comando> SubComandos { get; }

        public object CheckSource { get; }
        public string CheckProperty { get; }
        public object CheckValue { get; }

        /// <summary>
        /// The items made from the command are shown only while it can run.
        /// </summary>
        public bool BindVisibility { get; set; }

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
