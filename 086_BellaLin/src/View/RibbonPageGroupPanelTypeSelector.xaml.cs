/*
 * A ribbon page group that carries a PanelType dependency property with no change callback. Its
 * getter reads the stored value through Convert.ToInt32 before casting it to the enum, so the
 * value comes back as a PanelType.
 */
using System;
using System.Windows;
using ValmeZo;
using DevExpress.Xpf.Ribbon;

namespace BellaLin.View
{
    public partial class RibbonPageGroupPanelTypeSelector : RibbonPageGroup
    {

        public static readonly DependencyProperty PanelTypeProperty = DependencyProperty.Register("PanelType", typeof(PanelType), typeof(RibbonPageGroupPanelTypeSelector));
        public RibbonPageGroupPanelTypeSelector() : base()
        {
            InitializeComponent();
        }

        public PanelType PanelType
        {
            get
            {
                return (PanelType)Convert.ToInt32(GetValue(PanelTypeProperty));
            }

            set
            {
                SetValue(PanelTypeProperty, value);
            }
        }
    }
}
