/*
 * Edits a clone of an Amazon S3 bucket, so the source stays unchanged until the panel is saved.
 * Saving copies the clone back by serializing it and deserializing the result into the original
 * object.
 */
using System.Windows;
using Sydadex.Sql;

namespace DorsaVel.Paneles
{
    public partial class PanelAmazonBucket : PanelBase
    {
        private readonly Common.IAmazonS3Bucket SourceBucket;
        private Common.IAmazonS3Bucket _Bucket;

        public Common.IAmazonS3Bucket Bucket
        {
            get
            {
                return _Bucket;
            }
        }

        private PanelAmazonBucket(Common.IAmazonS3Bucket bucket) : base("Amazon bucket")
        {
            this.SourceBucket = bucket;
            this._Bucket = this.SourceBucket.SydadexClone();
            InitializeComponent();
            // MinWidth and MinHeight are read after InitializeComponent, so any minimum size set
            // by the markup becomes the start size.
            StartSize = new Size(MinWidth, MinHeight);
            MostrarBtnCancelar = false;
            IsHeightSizable = false;
            IsWidthSizable = false;
            DataContext = new Clon(this);
        }

        public override bool GuardarCambios()
        {
            Bucket.SydadexSerialize().SydadexDeserializeInto(this.SourceBucket, null);
            // Saving never reports failure here.
            return true;
        }

        public static bool Show(Common.IAmazonS3Bucket bucket)
        {
            return VentanaBase.MostrarVentana(new PanelAmazonBucket(bucket));
        }
    }
}
