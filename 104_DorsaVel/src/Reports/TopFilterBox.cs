/*
 * Shows a top filter as a box whose Text and IsTopFilterEnabled are read-only values recomputed
 * from TopFilter whenever that property changes or the properties dialog is accepted. The
 * properties command opens the top selection dialog only when the box is not read-only and sits in
 * a DataPanel, and after acceptance it refreshes the shown values and reruns that panel's query.
 * The control template is applied once from a packed XAML resource in the static constructor.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using ValmeZo;
using Sydadex.Sql;
using Microsoft.VisualBasic.CompilerServices;



namespace DorsaVel.Reports
{
    public class TopFilterBox : PredicateBoxBase
    {
        #region "dependencyProperty"
        /// <summary>
        /// Registered through a key so that only this class can set Text, while the public
        /// TextProperty still allows bindings to read it.
        /// </summary>
        private static DependencyPropertyKey TextPropertyKey = DependencyProperty
            .RegisterReadOnly(nameof(Text), typeof(string), 
            typeof(TopFilterBox), new FrameworkPropertyMetadata());

        public static DependencyProperty TextProperty = TextPropertyKey.DependencyProperty;

        public string Text
        {
            get 
            {
                return Conversions.ToString(GetValue(TextProperty));
            }
            private set
            {
                SetValue(TextPropertyKey, value);
            }
        }


        /// <summary>
        /// Same key pattern as Text: readable by bindings, settable only by RefreshTopProperties.
        /// </summary>
        private static DependencyPropertyKey IsTopFilterEnabledPropertyKey = DependencyProperty
            .RegisterReadOnly(nameof(IsTopFilterEnabled), typeof(bool), 
            typeof(TopFilterBox), new FrameworkPropertyMetadata());

        public static DependencyProperty IsTopFilterEnabledProperty = IsTopFilterEnabledPropertyKey.DependencyProperty;

        public bool IsTopFilterEnabled
        {
            get
            {
                return Conversions.ToBoolean(GetValue(IsTopFilterEnabledProperty));
            }
            private set
            {
                SetValue(IsTopFilterEnabledPropertyKey, value);
            }
        }

        private static readonly DependencyProperty TopFilterProperty = DependencyProperty
            .Register(nameof(TopFilter), typeof(TopFilter), typeof(TopFilterBox), 
            new FrameworkPropertyMetadata((control, e) =>  OnTopFilterChanged((TopFilterBox)control, e)));

        public TopFilter TopFilter
        {
            get
            {
                return (TopFilter)GetValue(TopFilterProperty);
            }
            set
            {
                SetValue(TopFilterProperty, value);
            }
        }

        /// <summary>
        /// Also runs when TopFilter becomes null, which resets Text and IsTopFilterEnabled.
        /// </summary>
        private static void OnTopFilterChanged(TopFilterBox control, DependencyPropertyChangedEventArgs e)
        {
            control.RefreshTopProperties();
        }
        #endregion

        #region "properties"
        private Comando _PropertiesCommand;

        public Comando PropertiesCommand
        {
            get { return _PropertiesCommand; }
            set { _PropertiesCommand = value; }
        }
        #endregion

        #region "constructores"
        public TopFilterBox() : base()
        {
            PropertiesCommand = new Comando((a0) => ShowProperties());
        }

        static TopFilterBox()
        {
            ResourceDictionary rd = new ResourceDictionary() { Source = new Uri("pack://application:,,,/DorsaVel;component/EditorConsulta/Controls/TopFilterBoxTemplate.xaml", UriKind.Absolute) };
            Control.TemplateProperty.OverrideMetadata(typeof(TopFilterBox), new FrameworkPropertyMetadata(rd[typeof(TopFilterBox)]));
        }
        #endregion

        #region "otros métodos"
        private void ShowProperties()
        {
            // Only the box's own IsReadOnly is tested here.
            if (IsReadOnly == false)
            {
                // If Panel is null or not a DataPanel, the command does nothing.
                DataPanel dp = Panel as DataPanel;
                if (dp != null)
                {
                    var res = PanelSelectTop.Show(TopFilter, dp.Consulta);

                    // A cancelled dialog leaves the shown values and the query untouched.
                    if (res.IsAccepted)
                    {
                        // TopFilter itself is not reassigned after the dialog, so
                        // OnTopFilterChanged does not fire and the values must be refreshed by
                        // hand before the query runs again.
                        RefreshTopProperties();
                        dp.ReejecutarConsulta();
                    }
                }
            }
        }

        private void RefreshTopProperties()
        {
            // A null TopFilter makes the ?. chain give null before NullIfEmpty and IfIsNull run,
            // so the literal "TOP" is used in that case as well as for a null or empty Name.
            Text = (TopFilter?.Name).NullIfEmpty().IfIsNull("TOP");
            // Without a TopFilter the ?? turns the missing value into false.
            IsTopFilterEnabled = TopFilter?.IsEnabled ?? false;
        }
        #endregion
    }
}
