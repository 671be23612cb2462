/*
 * Picks the data template for each item in a predicates list by its runtime type: predicate
 * objects, top filters and filterable expressions each get the template held in the matching
 * property, and any other item gets none.
 */
using System.Windows;
using System.Windows.Controls;
using ValmeZo;


namespace DorsaVel.Reports
{
    public class PredicatesContainerItemTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _PredicateTemplate;
        public DataTemplate PredicateTemplate
        {
            get { return _PredicateTemplate; }
            set { _PredicateTemplate = value; }
        }

        private DataTemplate _FinalFilterTemplate;
        public DataTemplate FinalFilterTemplate
        {
            get { return _FinalFilterTemplate; }
            set { _FinalFilterTemplate = value; }
        }

        private DataTemplate _TopFilterTemplate;
        public DataTemplate TopFilterTemplate
        {
            get { return _TopFilterTemplate; }
            set { _TopFilterTemplate = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The type tests run in this order and the first match wins, so an object that is both
            // a TopFilter and an ExpressionFilterable would get TopFilterTemplate.
            if (item is PredicateBase)
            {
                return PredicateTemplate;
            }
            else if (item is TopFilter)
            {
                return TopFilterTemplate;
            }
            else if (item is ExpressionFilterable)
            {
                return FinalFilterTemplate;
            }
            else
            {
                // Null means this selector picks no template for the item.
                return null;
            }
        }
    }
}
