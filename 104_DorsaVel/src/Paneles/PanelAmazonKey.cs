/*
 * Edits a clone of an Amazon key and, on save, serializes the clone and deserializes it into the
 * original, so the source object keeps its identity and changes only when the panel is saved.
 */
using System.Windows;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    public partial class PanelAmazonKey : PanelBase
    {
        private readonly Common.IAmazonKey SourceKey;
        private Common.IAmazonKey _Key;

        public Common.IAmazonKey Key
        {
            get
            {
                return _Key;
            }
        }
        private PanelAmazonKey(Common.IAmazonKey amazonKey) : base("Amazon key")
        {
            this.SourceKey = amazonKey;
            this._Key = this.SourceKey.SydadexClone();
            InitializeComponent();
            // MinWidth and MinHeight are read after InitializeComponent, so the panel opens at
            // whatever minimum size the markup gives it.
            StartSize = new Size(MinWidth, MinHeight);
            MostrarBtnCancelar = false;
            IsHeightSizable = false;
            IsWidthSizable = false;
            DataContext = new Clon(this);
        }
        public override bool GuardarCambios()
        {
            Key.SydadexSerialize().SydadexDeserializeInto(this.SourceKey, null);
            return true;
        }
        public static bool Show(Common.IAmazonKey amazonKey)
        {
            return VentanaBase.MostrarVentana(new PanelAmazonKey(amazonKey));
        }
    }
}
