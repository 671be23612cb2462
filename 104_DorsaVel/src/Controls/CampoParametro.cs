/*
 * Lets the user choose the business item that a Parameter holds as its value. Parametro, Catalogo
 * and ParameterDependent are dependency properties with no registered default, so each starts as
 * null. The command built in the constructor creates a node tree from Catalogo and keeps the nodes
 * the parameter allows. It then shows a single-node selection panel and stores the chosen node's
 * object in Parametro.Value as a new SydadexExpression. Parametro must be non-null before the
 * command runs, since SelectCatalogObject dereferences it directly.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;
using DorsaVel.Paneles;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DorsaVel.Controls
{
    public class CampoParametro : Control
    {
        private Comando _SelectCatalogObjectCommand;
        private static DependencyProperty _ParametroProperty = DependencyProperty.Register("Parametro", typeof(Parameter), typeof(CampoParametro));

        public static DependencyProperty ParametroProperty
        {
            get { return _ParametroProperty; }
        }

        public Parameter Parametro
        {
            get { return (Parameter)GetValue(ParametroProperty); }
            set { SetValue(ParametroProperty, value); }
        }

        private static DependencyProperty _ParameterDependentProperty = DependencyProperty.Register("ParameterDependent", typeof(IParameterDependent), typeof(CampoParametro));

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

        private static DependencyProperty _CatalogoProperty = DependencyProperty.Register("Catalogo", typeof(ICommonCatalog), typeof(CampoParametro));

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
        /// The command is created once in the constructor, so the getter returns the same instance
        /// on every call.
        /// </summary>
        public Comando SelectCatalogObjectCommand
        {
            // Devolvemos el comando.
            get
            {
                return _SelectCatalogObjectCommand;
            }
        }

        private void SelectCatalogObject()
        {
            // This stays null when the current value is empty or is not an ICommonBusinessItem,
            // and then no preselection predicate is handed to the panel.
            Predicate<NodoSydadexObjeto> defaultSelected = null;
            if (Parametro.Value?.Value is ICommonBusinessItem)
            {
                var val = (ICommonBusinessItem)Parametro.Value.Value;
                // Both operands have interface types, so `==` compares references. Only the node
                // holding the very same instance as the current value matches.
                defaultSelected = new Predicate<NodoSydadexObjeto>(n => n.Objeto == val);
            }

            var arbol = new NodoSydadexObjetos(Catalogo);
            arbol.ActualizarSinEventos();

            // A null or empty AvailableBusinessItemsGuids lets every node through. Otherwise a
            // node is kept only if its object's Guid is in the list; for example, the list {A}
            // keeps just the node whose Guid is A. Child nodes are searched as well.
            var candidatos = arbol.FindNodes<NodoSydadexObjeto>(n => Parametro.AvailableBusinessItemsGuids.IsNullOrEmpty() || Parametro.AvailableBusinessItemsGuids.Contains(n.Objeto.Guid), includeChildrens: true);

            // ValidateSelectedBusinessItem is the validator the panel is given for each selection.
            var ops = new PanelSeleccionNodoOptions<NodoSydadexObjeto>(candidatos)
            {
                Title = ValmeZo.Language.Literals.BusinessItem,
                SelectionValidator = ValidateSelectedBusinessItem,
                DefaultSelected = defaultSelected,
            };

            var seleccionado = PanelSeleccionNodo.SelectSingleNode(ops);
            // If no node comes back, the parameter keeps its previous value.
            if (seleccionado == null)
                return;
            // The previous value is replaced with a new expression built from the selected object.
            Parametro.Value = new SydadexExpression(seleccionado.Objeto);
        }

        /// <summary>
        /// Returns true only for a NodoSydadexObjeto whose object gives false for both EsCarpeta()
        /// and EsFiltro(). Any other node shows the YouMustSelectaBusinessItem message and returns
        /// false.
        /// </summary>
        private bool ValidateSelectedBusinessItem(Nodo n)
        {
            if (n is NodoSydadexObjeto
                        && !((NodoSydadexObjeto)n).Objeto.EsCarpeta()
                        && !((NodoSydadexObjeto)n).Objeto.EsFiltro())
            {
                return true;
            }
            else
            {
                UserInteraction.Box(ValmeZo.Language.Literals.YouMustSelectaBusinessItem);
                return false;
            }
        }

        public CampoParametro() : base()
        {
            // The command exists before the template is applied, so template bindings to
            // SelectCatalogObjectCommand see a non-null value.
            _SelectCatalogObjectCommand = new Comando(_ => SelectCatalogObject());
            // The template is loaded from the DorsaVel assembly resources and looked up by this
            // type as its key. Because it is assigned as a local value, it takes precedence over
            // any style setting Template.
            var rd = new ResourceDictionary { Source = new Uri("pack://application:,,,/DorsaVel;component/Themes/CampoParametroTemplate.xaml", UriKind.Absolute) };
            Template = (ControlTemplate)rd[typeof(CampoParametro)];
        }
    }
}
