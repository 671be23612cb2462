/*
 * BarBase describes one kind of Gantt bar and builds a styled Control for a data item, but only
 * when every condition in ShowConditions holds for that item. CreateControl calls CanShow for each
 * condition. CanShow binds the condition's Binding to a scratch attached property on the target
 * object, reads the resolved value, and compares it as text with Condition.Value. HandleWidth is
 * an empty hook that subclasses can override.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Drarotro.Look.Infrastructure;
using System.Windows.Data;
using System.Collections;
using Drarotro.Look.Domain;
using Condition = System.Windows.Condition;

namespace Drarotro.Look.Components
{
    public class BarBase : Control
    {
        #region Properties
        
        public IEnumerable<Condition> ShowConditions
        {
            get { return (IEnumerable<Condition>)GetValue(ShowConditionsProperty); }
            set { SetValue(ShowConditionsProperty, value); }
        }
        public static readonly DependencyProperty ShowConditionsProperty = DependencyProperty.
            Register("ShowConditions", typeof(IEnumerable<Condition>), typeof(BarBase));
        
        public Style BarStyle
        {
            get { return (Style)GetValue(BarStyleProperty); }
            set { SetValue(BarStyleProperty, value); }
        }
        public static readonly DependencyProperty BarStyleProperty = DependencyProperty.
            Register("BarStyle", typeof(Style), typeof(BarBase));

        /// <summary>
        /// Points the default style key at BarBase, so WPF looks for an implicit style keyed by
        /// this type.
        /// </summary>
        static BarBase()
        {
            FrameworkElement.DefaultStyleKeyProperty.
                OverrideMetadata(typeof(BarBase), new FrameworkPropertyMetadata(typeof(BarBase)));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets a binding on dp and leaves it there, so each call replaces the binding from the
        /// call before. For example, if the binding resolves to an enum value Done and the
        /// condition's Value is the string "Done", both sides become "Done" and the result is true.
        /// </summary>
        public bool CanShow(DependencyObject dp, Condition aCondition)
        {
            BindingBase b = aCondition.Binding;
            BindingOperations.SetBinding(dp, BarBase.ShowConditionDummyProperty, b);
            object dummy = dp.GetValue(BarBase.ShowConditionDummyProperty);
            // A binding that resolves to null, or that cannot resolve, never matches.
            if (dummy == null)
            {
                return false;
            }
            else
            {
                return dummy.ToString() == aCondition.Value.ToString();
            }
        }
        
        /// <summary>
        /// The conditions are joined with AND, and the loop stops at the first one that fails. A
        /// null condition list means the bar is always shown.
        /// </summary>
        public virtual Control CreateControl(DependencyObject cp, double height, object aDataContext, double unitPerSecond)
        {
            bool show = true;
            if (ShowConditions != null)
            {
                foreach (Condition c in ShowConditions)
                {
                    show = CanShow(cp, c);
                    if (!show)
                    {
                        break;
                    }
                }
            }
            if (!show)
            {
                return null;
            }
            else
            {
                // Name is copied from this BarBase. ApplyTemplate is called at once so the
                // template is already in place when the control is returned, before it enters any
                // visual tree.
                Control _gan = new Control();
                _gan.DataContext = aDataContext;
                _gan.Style = BarStyle;
                _gan.Name = Name;
                _gan.Height = height;
                _gan.ApplyTemplate();
                return _gan;
            }
        }

        public virtual void HandleWidth(Control aBarControl)
        { }

        /// <summary>
        /// An attached slot that only serves to evaluate show conditions. Its owner type is
        /// DependencyObject, so it can be set on any object.
        /// </summary>
        public static readonly DependencyProperty ShowConditionDummyProperty =
                    DependencyProperty.RegisterAttached(
                    "ShowConditionDummy",
                    typeof(object),
                    typeof(DependencyObject));

        #endregion
    }
}
