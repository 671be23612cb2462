/*
 * Edits a binding-properties object in a dialog and lets the user change its site type. The
 * constructor stores the given object in the field for its concrete class, while the other fields
 * keep fresh default instances. The panel's DataContext is a Clon of the panel. On load, Type is
 * set to the original object's type. Show returns the object that CurrentProperties picks for the
 * final Type, or the original one when the dialog is not accepted.
 */
using System;
using ValmeZo;
using DorsaVel;
using DorsaVel.Paneles;

namespace TalviRia.View
{
    public partial class PanelBindingProperties
    {
        #region Propiedades
        private SiteTypes _Type = SiteTypes.Site;
        public SiteTypes Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        /// <summary>
        /// Covers only three types. Every type other than Site or SydadexWebSite is treated as
        /// analysis-server properties.
        /// </summary>
        public IBindingProperties CurrentProperties
        {
            get
            {
                if (Type == SiteTypes.Site)
                {
                    return SiteProperties;
                }
                else if(Type == SiteTypes.SydadexWeb)
                {
                    return SydadexWebSiteProperties;
                }
                else
                {
                    return BellaLinServerProperties;
                }
            }
        }

        private SiteBindingProperties _SiteProperties = new SiteBindingProperties();
        public SiteBindingProperties SiteProperties
        {
            get { return _SiteProperties; }
        }

        private BellaLinServerProperties _BellaLinServerProperties = new BellaLinServerProperties();
        public BellaLinServerProperties BellaLinServerProperties
        {
            get { return _BellaLinServerProperties; }
        }

        private SydadexWebSiteProperties _SydadexWebSiteProperties = new SydadexWebSiteProperties();
        public SydadexWebSiteProperties SydadexWebSiteProperties
        {
            get { return _SydadexWebSiteProperties; }
        }

        /// <summary>
        /// The type of the object passed in; OnLoaded applies it to Type.
        /// </summary>
        private SiteTypes _startType;
        #endregion
        #region Constructor
        private PanelBindingProperties(IBindingProperties props) : base(ValmeZo.Language.Literals.SiteProperties)
        {
            // Subscribed before InitializeComponent so the handler is in place before any Loaded
            // event.
            Loaded += (a, b) => OnLoaded();

            // This call is required by the designer.
            InitializeComponent();

            _startType = props.Type;

            // Objects that are neither SiteBindingProperties nor SydadexWebSiteProperties are cast
            // to BellaLinServerProperties.
            if (props is SiteBindingProperties)
            {
                _SiteProperties = (SiteBindingProperties)props;
            }
            else if (props is SydadexWebSiteProperties)
            {
                _SydadexWebSiteProperties = (SydadexWebSiteProperties)props;
            }
            else
            {
                _BellaLinServerProperties = (BellaLinServerProperties)props;
            }

            StartSize = new System.Windows.Size(500, MinHeight);
            IsHeightSizable = false;

            DataContext = new Clon(this);
        }

        public void OnLoaded()
        {
            // Type starts as Site, so only a differing start type needs applying. For example,
            // SydadexWeb properties set Type to SydadexWeb and then notify so the bindings
            // refresh; Site properties change nothing.
            if(_startType != Type)
            {
                Type = _startType;
                this.NotifySomePropertiesMightHaveChanged();
            }
        }
        #endregion
        #region Mostrar
        public static IBindingProperties Show(IBindingProperties props)
        {
            var ctrl = new PanelBindingProperties(props);
            // If the user changed Type, the returned object can be a different instance from
            // props.
            return VentanaBase.MostrarVentana(ctrl) ? ctrl.CurrentProperties : props;
        }
        #endregion
    }
}
