/*
 * Pairs a value with a nullable selection flag, for lists where items can be checked. The display
 * text comes from the business item given to the constructor. Only Seleccionado raises
 * PropertyChanged; assigning Valor raises nothing, so bindings to Valor or ValorFormateado are not
 * told of the change.
 */
using ValmeZo;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DorsaVel.Controls
{
    public class ItemSeleccionable : INotifyPropertyChanged
    {
        // No hacer AutoProperty, pq la propiedad generada en INotifyPropertyChanged se encapsula.
        private object _Valor = null;
        private bool? _Seleccionado = default;
        public object Valor { get => _Valor; set => _Valor = value; }
        public bool? Seleccionado
        {
            get => _Seleccionado;
            set
            {
                _Seleccionado = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Formatted anew on each read by the business item given to the constructor, so the text
        /// follows that item's formatting rules.
        /// </summary>
        public string ValorFormateado => BusinessItem.FormatValue(Valor);
        private readonly ICommonBusinessItem BusinessItem;
        public ItemSeleccionable(object v, ICommonBusinessItem bi)
        {
            BusinessItem = bi;
            Valor = v;
            // Starts false rather than null; the nullable type still allows a third state to be
            // assigned later.
            Seleccionado = false;
        }
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Sobrecarga base
        public override string ToString()
        {
            return $"{GetType().FullName}: {ValorFormateado}";
        }
        #endregion
    }
}
