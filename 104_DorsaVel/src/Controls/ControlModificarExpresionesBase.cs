/*
 * A base control for editing expressions over a business item. Assigning Objeto fills the
 * read-only ListaValores from that item's list of values. ShowListOfValues is a plain flag that
 * starts true. No logic here reads it.
 */
using ValmeZo;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    public class ControlModificarExpresionesBase : Control
    {
        #region DependencyProperties
        public static readonly DependencyProperty ObjetoProperty = DependencyProperty.Register(nameof(Objeto), typeof(ICommonBusinessItem), typeof(ControlModificarExpresionesBase), new FrameworkPropertyMetadata((d, e) => ((ControlModificarExpresionesBase)d).OnObjetoChanged(e)));
        public ICommonBusinessItem Objeto
        {
            get => (ICommonBusinessItem)GetValue(ObjetoProperty);
            set => SetValue(ObjetoProperty, value);
        }
        /// <summary>
        /// Virtual so subclasses can add to the reaction; an override that skips the base call
        /// leaves ListaValores holding the old item's values. A null Objeto sets ListaValores to
        /// null through the null-conditional call.
        /// </summary>
        protected virtual void OnObjetoChanged(DependencyPropertyChangedEventArgs e)
        {
            ListaValores = Objeto?.TryListOfValues();
        }

        /// <summary>
        /// Read-only registration: only this class and subclasses can set it, through the key used
        /// by the protected setter. Outside code and bindings can only read it.
        /// </summary>
        private static readonly DependencyPropertyKey ListaValoresPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ListaValores), typeof(List<object>), typeof(ControlModificarExpresionesBase), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ListaValoresProperty = ListaValoresPropertyKey.DependencyProperty;
        public List<object> ListaValores
        {
            get => (List<object>)GetValue(ListaValoresProperty);
            protected set => SetValue(ListaValoresPropertyKey, value);
        }

        public static readonly DependencyProperty ShowListOfValuesProperty = DependencyProperty.Register(nameof(ShowListOfValues), typeof(bool), typeof(ControlModificarExpresionesBase), new FrameworkPropertyMetadata(true));
        public bool ShowListOfValues
        {
            get => (bool)GetValue(ShowListOfValuesProperty);
            set => SetValue(ShowListOfValuesProperty, value);
        }
        #endregion

        public ControlModificarExpresionesBase()
        {
        }
    }
}
