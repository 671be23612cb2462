/*
 * Content control kept out of the designer toolbox; its static constructor makes WPF look up its
 * default style by its own type.
 */
using System.Windows.Controls;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
   [System.ComponentModel.ToolboxItem(false)]
   public class LabelPresenter : ContentControl
   {
      public LabelPresenter()
      {
      }

      static LabelPresenter()
      {
         DefaultStyleKeyProperty.OverrideMetadata(
            typeof(LabelPresenter), new FrameworkPropertyMetadata(typeof(LabelPresenter)));
      }

   }
}
