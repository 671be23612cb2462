#pragma warning disable IDE0079 // Quitar supresiones innecesarias
#pragma warning disable VSTHRD100 // Evitar métodos "async void"
#pragma warning disable VSTHRD101 // Evitar métodos "async void"
#pragma warning restore IDE0079 // Quitar supresiones innecesarias

using ValmeZo;
using Sydadex.Sql;
using DorsaVel.Paneles;
using DevExpress.Xpf.Editors;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DorsaVel.Controls
{
    public partial class CampoSydadexExpression : ControlModificarExpresionesBase
    {
        /// <summary>
        /// The commands are created before InitializeComponent because their properties raise no
        /// change notification, so a binding that read them while still null would never see them.
        /// </summary>
        public CampoSydadexExpression() : base()
        {
            _SeleccionarValoresCommand = new(_ => SeleccionarValores());
            _ClearCommand = new(_ => Clear());
            _GenerarExpresionCommand = new(_ => GenerarExpresion());
            InitializeComponent();
        }

        /// <summary>
        /// Read-only to callers and true by default, which matches the state with no expression.
        /// Only this class updates it, from the current expression.
        /// </summary>
        private static readonly DependencyPropertyKey ActualIsConstantPropertyKey = DependencyProperty.RegisterReadOnly("ActualIsConstant", typeof(bool), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ActualIsConstantProperty = ActualIsConstantPropertyKey.DependencyProperty;

        public bool ActualIsConstant
        {
            get => Conversions.ToBoolean(GetValue(ActualIsConstantProperty));

            protected set => SetValue(ActualIsConstantPropertyKey, value);
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata((DependencyObject d, DependencyPropertyChangedEventArgs e) => OnValueChanged((CampoSydadexExpression)d, e)));

        public object Value
        {
            get => GetValue(ValueProperty);

            set => SetValue(ValueProperty, RuntimeHelpers.GetObjectValue(value));
        }

        /// <summary>
        /// _IsChangingValue is set while UpdateValueFromExpression writes Value back from the
        /// expression. Without the check, that write would be pushed straight back into
        /// Expresion.Value.
        /// </summary>
        private static void OnValueChanged(CampoSydadexExpression ce, DependencyPropertyChangedEventArgs e)
        {
            if (!ce._IsChangingValue)
            {
                if (ce.Expresion is object)
                {
                    ce.Expresion.Value = RuntimeHelpers.GetObjectValue(e.NewValue);
                    ce.ActualIsConstant = ce.Expresion.IsConstant();
                }
                else
                {
                    // With no expression yet, the new value is wrapped in a new one. Setting
                    // Expresion then runs OnExpresionChanged, which refreshes Value and
                    // ActualIsConstant.
                    ce.Expresion = new SydadexExpression(RuntimeHelpers.GetObjectValue(e.NewValue));
                }
            }
        }

        public static readonly DependencyProperty ExpresionProperty = DependencyProperty.Register("Expresion", typeof(SydadexExpression), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata((DependencyObject d, DependencyPropertyChangedEventArgs e) => OnExpresionChanged((CampoSydadexExpression)d, e)));

        public SydadexExpression Expresion
        {
            get => (SydadexExpression)GetValue(ExpresionProperty);

            set => SetValue(ExpresionProperty, value);
        }

        private static void OnExpresionChanged(CampoSydadexExpression ce, DependencyPropertyChangedEventArgs e)
        {
            // Value is refreshed first, so it reflects the new expression (or null) before the
            // change handlers are moved over.
            ce.UpdateValueFromExpression();
            // The old expression is unhooked so its later changes no longer reach this control and
            // its handler list stops holding the control. The -= works because delegates with the
            // same target and method compare equal.
            if (e.OldValue is object)
            {
                ((SydadexExpression)e.OldValue).ExpressionChanged -= ce.UpdateValueFromExpression;
            }

            if (e.NewValue is object)
            {
                ((SydadexExpression)e.NewValue).ExpressionChanged += ce.UpdateValueFromExpression;
            }
        }

        private bool _IsChangingValue = false;

        private void UpdateValueFromExpression(SydadexExpression sender)
        {
            UpdateValueFromExpression();
        }

        /// <summary>
        /// ActualIsConstant is set before Value, so handlers reacting to Value already see the
        /// matching constant flag. A null expression gives Value null and ActualIsConstant true.
        /// </summary>
        private void UpdateValueFromExpression()
        {
            _IsChangingValue = true;
            if (Expresion is null)
            {
                Value = null;
                ActualIsConstant = true;
            }
            else
            {
                ActualIsConstant = Expresion.IsConstant();
                Value = RuntimeHelpers.GetObjectValue(Expresion.Value);
            }

            _IsChangingValue = false;
        }

        // Propiedad que habilita o no el botón de la LOV
        public static readonly DependencyProperty IsLOVButtonVisibleProperty = DependencyProperty.Register("IsLOVButtonVisible", typeof(bool), typeof(CampoSydadexExpression));

        // Propiedad que habilita o no el botón del Editor de Funciones
        public static readonly DependencyProperty IsFunctioButtonVisibleProperty = DependencyProperty.Register("IsFunctioButtonVisible", typeof(bool), typeof(CampoSydadexExpression));

        // Propiedad que habilita o no el modo de sólo lectura en el campo
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CampoSydadexExpression));

        // Propiedad que habilita o no el funcionamiento del popup del ButtonEdit, mediante double click
        public static readonly DependencyProperty ShowPopUpOnDoubleClickProperty = DependencyProperty.Register("ShowPopUpOnDoubleClick", typeof(bool), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(true));

        // Propiedad para obtener el control real visual
        [AccessedThroughProperty("ComboBoxEdit")]
        private ComboBoxEdit _ComboBoxEdit;

        // Propiedad que indica los comandos que se aplican a los botones que se encuentran junto al campo de texto en el componente.
        private Comando _SeleccionarValoresCommand;

        // Propiedad que indica los comandos que se aplican a los botones que se encuentran junto al campo de texto en el componente.
        private Comando _ClearCommand;

        // Propiedad que indica los comandos que se aplican a los botones que se encuentran junto al campo de texto en el componente.
        private Comando _GenerarExpresionCommand;

        /// <summary>
        /// Indica si se detected la mascara a aplicar desde el objeto o no.
        /// </summary>
        public static readonly DependencyProperty AutoDetectMaskFromObjectProperty = DependencyProperty.Register("AutoDetectMaskFromObject", typeof(bool), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Indica la mascara a aplicar
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(string.Empty));

        // Propiedad que indica el MaskType a Utilizar
        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register("MaskType", typeof(MaskType), typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(MaskType.None));

        /// <summary>
        /// Indica el tipo de valor a devolver
        /// </summary>
        public static readonly DependencyProperty ValueTypeProperty = DependencyProperty.Register("ValueType", typeof(Type), typeof(CampoSydadexExpression));

        /// <summary>
        /// Parámetro que será pasado a la LOV para que en los valores de parámetro nos dé una dependencia.
        /// </summary>
        private static DependencyProperty _ParameterDependentProperty = DependencyProperty.Register("ParameterDependent", typeof(IParameterDependent), typeof(CampoSydadexExpression));

        /// <summary>
        /// Catálogo que público que se quiere que será pasado a la LOV que contiene todos los parámetros que se reconocen.
        /// </summary>
        private static DependencyProperty _CatalogoProperty = DependencyProperty.Register("Catalogo", typeof(ICommonCatalog), typeof(CampoSydadexExpression));

        /// <summary>
        /// Border and padding defaults change only for this type. Explicit settings and styles
        /// still win.
        /// </summary>
        static CampoSydadexExpression()
        {
            BorderThicknessProperty.OverrideMetadata(typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(new Thickness(1.0)));
            PaddingProperty.OverrideMetadata(typeof(CampoSydadexExpression), new FrameworkPropertyMetadata(new Thickness(3.0, 1.0, 3.0, 1.0)));
        }

        public object IsLOVButtonVisible
        {
            get => GetValue(IsLOVButtonVisibleProperty);

            set => SetValue(IsLOVButtonVisibleProperty, RuntimeHelpers.GetObjectValue(value));
        }

        /// <summary>
        /// Comando para acceder a la LOV de valores.
        /// </summary>
        public Comando SeleccionarValoresCommand
        {
            // Devolvemos el comando.
            get
            {
                return _SeleccionarValoresCommand;
            }
        }

        /// <summary>
        /// Método que genera la LOV para la selección de valores.
        /// </summary>
        private void SeleccionarValores()
        {
            // The current value is passed as the only preselected value. If nothing is selected,
            // FirstOrDefault returns the default and the value is cleared.
            var panel = new PanelSeleccionarValoresLOV(Objeto, new object[] { Value });
            if (VentanaBase.MostrarVentana(panel))
            {
                Value = panel.SelectedValues().FirstOrDefault()!;
            }
        }

        /// <summary>
        /// Comando para vaciar el valor.
        /// </summary>
        public Comando ClearCommand
        {
            // Devolvemos el comando.
            get
            {
                return _ClearCommand;
            }
        }

        /// <summary>
        /// Método que vacía el valor.
        /// </summary>
        private void Clear()
        {
            Value = null;
        }

        public object IsFunctioButtonVisible
        {
            get => GetValue(IsFunctioButtonVisibleProperty);

            set => SetValue(IsFunctioButtonVisibleProperty, RuntimeHelpers.GetObjectValue(value));
        }

        public bool IsReadOnly
        {
            get => Conversions.ToBoolean(GetValue(IsReadOnlyProperty));

            set => SetValue(IsReadOnlyProperty, value);
        }

        public bool ShowPopUpOnDoubleClick
        {
            get => Conversions.ToBoolean(GetValue(ShowPopUpOnDoubleClickProperty));

            set => SetValue(ShowPopUpOnDoubleClickProperty, value);
        }

        public int CaretIndex
        {
            get
            {
                // Only valid once the template has supplied the editor. Before that the nullable
                // is empty and reading Value on it throws.
                int? caretIndex = ComboBoxEdit?.CaretIndex;
                return caretIndex.Value;
            }

            set
            {
                if (ComboBoxEdit is object)
                {
                    ComboBoxEdit.CaretIndex = value;
                }
            }
        }

        private ComboBoxEdit ComboBoxEdit
        {
            get
            {
                return _ComboBoxEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate is built on each set. Removing it still detaches the earlier one,
                // because delegate equality depends only on the target and method.
                var eventHandler = new MouseButtonEventHandler(ComboBoxEdit_MouseDoubleClick);
                if (_ComboBoxEdit is object)
                {
                    _ComboBoxEdit.MouseDoubleClick -= eventHandler;
                }

                _ComboBoxEdit = value;
                if (_ComboBoxEdit is object)
                {
                    _ComboBoxEdit.MouseDoubleClick += eventHandler;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The editor is the template part named "ComboBox". If the part is missing, FindName
            // returns null and the field is cleared.
            ComboBoxEdit = (ComboBoxEdit)Template.FindName("ComboBox", this);
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Focus is forwarded to the inner editor so keyboard input goes there instead of to
            // the outer control.
            ComboBoxEdit.Focus();
        }

        private void ComboBoxEdit_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ShowPopUpOnDoubleClick && !IsReadOnly)
            {
                // The double click is marked handled only when it opens the popup, so other
                // handlers do not also act on it. Read-only fields leave it unhandled.
                e.Handled = true;
                AbrirPopUp();
            }
        }

        public void AbrirPopUp()
        {
            ComboBoxEdit.ShowPopup();
        }

        protected override void OnObjetoChanged(DependencyPropertyChangedEventArgs e)
        {
            // The mask is detected only while AutoDetectMaskFromObject is true. Integer types get
            // "n0" (no decimals). Other numeric types keep whatever Mask was already set. DateTime
            // gets the short date "d". Any other type leaves both mask settings as they were. A
            // null object resets both.
            base.OnObjetoChanged(e);

            // Si estamos en auto-configuración de máscara procedemos...
            if (AutoDetectMaskFromObject)
            {
                // Si tenemos un objeto
                if (e.NewValue is not null)
                {
                    // Obtenemos el tipo de Datos del objeto...
                    Type dataType = Objeto.GetDataType();

                    // Lo primero que hacemos es el chequeo de que es un número (que sino no tiene interés)
                    if (dataType.IsNumericType())
                    {
                        // Obtenemos la máscara como numérica
                        MaskType = MaskType.Numeric;

                        // Si no es de tipo decimal, habrá que anular los decimales...
                        if ((dataType.IsNumericWithoutDecimalsType()))
                            Mask = "n0";
                    }
                    else if (dataType == typeof(DateTime))
                    {
                        // Obtenemos la máscara como fecha
                        MaskType = MaskType.DateTime;

                        // Dejamos la máscara de por defecto a día completo como datetime
                        Mask = "d";
                    }
                }
                else
                {
                    MaskType = MaskType.None;
                    Mask = string.Empty;
                }
            }
        }

        /// <summary>
        /// Indica si se detected la mascara a aplicar desde el objeto o no.
        /// </summary>
        public bool AutoDetectMaskFromObject
        {
            get
            {
                return Conversions.ToBoolean(GetValue(AutoDetectMaskFromObjectProperty));
            }

            set
            {
                SetValue(AutoDetectMaskFromObjectProperty, value);
            }
        }

        /// <summary>
        /// Indica la mascara a aplicar
        /// </summary>
        public string Mask
        {
            get
            {
                return Conversions.ToString(GetValue(MaskProperty));
            }

            set
            {
                SetValue(MaskProperty, value);
            }
        }

        /// <summary>
        /// Indica el Tipo de la máscara a aplicar
        /// </summary>
        public MaskType MaskType
        {
            get
            {
                return (MaskType)Conversions.ToInteger(GetValue(MaskTypeProperty));
            }

            set
            {
                SetValue(MaskTypeProperty, value);
            }
        }

        /// <summary>
        /// Indica el tipo de valor a devolver
        /// </summary>
        public Type ValueType
        {
            get
            {
                return (Type)GetValue(ValueTypeProperty);
            }

            set
            {
                SetValue(ValueTypeProperty, value);
            }
        }

        /// <summary>
        /// Parámetro que será pasado a la LOV para que en los valores de parámetro nos dé una dependencia.
        /// </summary>
        public static DependencyProperty ParameterDependentProperty
        {
            get
            {
                return _ParameterDependentProperty;
            }
        }

        public IParameterDependent ParameterDependent
        {
            get
            {
                return (IParameterDependent)GetValue(ParameterDependentProperty);
            }

            set
            {
                SetValue(ParameterDependentProperty, value);
            }
        }

        /// <summary>
        /// Catálogo que público que se quiere que será pasado a la LOV que contiene todos los parámetros que se reconocen.
        /// </summary>
        public static DependencyProperty CatalogoProperty
        {
            get
            {
                return _CatalogoProperty;
            }
        }

        public ICommonCatalog Catalogo
        {
            get
            {
                return (ICommonCatalog)GetValue(CatalogoProperty);
            }

            set
            {
                SetValue(CatalogoProperty, value);
            }
        }

        /// <summary>
        /// Comando para mostrar el constructor gráfico de consultas.
        /// </summary>
        public Comando GenerarExpresionCommand
        {
            // Devolvemos el comando.
            get
            {
                return _GenerarExpresionCommand;
            }
        }

        /// <summary>
        /// Método que genera el constructor gráfico de consultas.
        /// </summary>
        public void GenerarExpresion()
        {
            var cat = Catalogo;
            var pd = ParameterDependent;

            // The control's own Catalogo and ParameterDependent take precedence. The expression's
            // are used only where the control's are unset.
            cat ??= Expresion?.Catalog;

            pd ??= Expresion?.ParameterDependent;

            // Creamos el diseñador de consultas.
            IExpression expression = PanelEditorDeExpresiones.EditarExpresion(Expresion, pd, cat);

            // Si es un SQL...
            if (expression is not null && expression != Expresion)
            {
                // The result goes through Value, so OnValueChanged stores it in the current
                // expression. A null result, or the same instance coming back, leaves everything
                // unchanged.
                Value = expression;
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // A double click on an expression that IsNull drops it altogether. OnExpresionChanged
            // then sets Value to null and ActualIsConstant back to true.
            if (Expresion is object && Expresion.IsNull())
            {
                Expresion = null;
            }
        }
    }
}
