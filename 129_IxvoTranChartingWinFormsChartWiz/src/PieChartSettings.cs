using IxvoTran.Charting;

namespace IxvoTran.Charting.WinForms.ChartWizard
{
   /// <summary>
   /// Wizard settings for pie charts; a new instance starts as a flat pie with no inner or outer
   /// labels until the properties are changed.
   /// </summary>
   internal class PieChartSettings : ChartSettings 
   {

        public PieChartSettings()
            : base()
        {
            initalizeSettings();
        }

        /// <summary>
        /// Calls the base first so shared chart defaults are set before the pie fields; rerunning
        /// this resets all three pie choices to their defaults.
        /// </summary>
        internal override void initalizeSettings()
        {
            base.initalizeSettings();
            // Fully qualified because the PieType property shadows the enum name inside this
            // class.
            pieType=global::IxvoTran.Charting.PieType.Flat;
            innerLabelType=global::IxvoTran.Charting.LabelType.None;
            outerLabelType =global::IxvoTran.Charting.LabelType.None;
        }

        private PieType pieType;
        /// <summary>
        /// Gets or sets the different pie type.
        /// </summary>
        /// <value>The type of the pie.</value>
        public PieType PieType
        {
           get { return pieType; }
           set { pieType = value; }
        }

        private LabelType innerLabelType;
        /// <summary>
        /// Gets or sets the type of the inner label.
        /// </summary>
        /// <value>The type of the inner label.</value>
        public LabelType InnerLabelType
        {
            get { return innerLabelType; }
            set { innerLabelType = value; }
        }


        public LabelType OuterLabelType
        {
            get { return outerLabelType; }
            set { outerLabelType = value; }
        }
        private LabelType outerLabelType;
   }
}
