using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Drarotro.Look.Constants;
using Drarotro.Look.Domain;
using Drarotro.Look.Domain.GanttOptions;

namespace Drarotro.Look.Components
{
    /// <summary>
    /// The artifact that draws a bar (a container of bars and labels) per activity, the links of
    /// the relationships and the group headers. Its settings come from the template's options;
    /// ElementsCollectionView is the view of its bar elements, grouped and sorted as the options
    /// say, that the lanes are assigned from.
    /// </summary>
    public class BarContainerBase : Artifact
    {
        private ICollectionView _elementsCollectionView;
        private readonly List<BarBase> _bars = new List<BarBase>();
        private readonly List<BarLabelBase> _labels = new List<BarLabelBase>();

        #region Attached properties of the bar containers and labels

        public static readonly DependencyProperty StartDateProperty = DependencyProperty.RegisterAttached("StartDate", typeof(DateTime?), typeof(BarContainerBase), new PropertyMetadata(null, OnDatesChanged));

        public static readonly DependencyProperty FinishDateProperty = DependencyProperty.RegisterAttached("FinishDate", typeof(DateTime?), typeof(BarContainerBase), new PropertyMetadata(null, OnDatesChanged));

        public static readonly DependencyProperty ActivityKeyProperty = DependencyProperty.RegisterAttached("ActivityKey", typeof(int?), typeof(BarContainerBase));

        public static readonly DependencyProperty GroupCaptionProperty = DependencyProperty.RegisterAttached("GroupCaption", typeof(string), typeof(BarContainerBase));

        public static readonly DependencyProperty FieldTypeProperty = DependencyProperty.RegisterAttached("FieldType", typeof(FieldTypeEnum), typeof(BarContainerBase));

        public static readonly DependencyProperty FieldFormatterProperty = DependencyProperty.RegisterAttached("FieldFormatter", typeof(IValueConverter), typeof(BarContainerBase));

        public static int? GetActivityKey(DependencyObject obj)
        {
            return (int?)obj.GetValue(ActivityKeyProperty);
        }

        public static FieldTypeEnum GetFieldType(DependencyObject obj)
        {
            return (FieldTypeEnum)obj.GetValue(FieldTypeProperty);
        }

        public static void SetFieldType(DependencyObject obj, FieldTypeEnum value)
        {
            obj.SetValue(FieldTypeProperty, value);
        }

        public static IValueConverter GetFieldFormatter(DependencyObject obj)
        {
            return (IValueConverter)obj.GetValue(FieldFormatterProperty);
        }

        public static void SetFieldFormatter(DependencyObject obj, IValueConverter value)
        {
            obj.SetValue(FieldFormatterProperty, value);
        }

        public static DateTime GetTimeScaleOrigin(DependencyObject obj)
        {
            return GanttBase.GetTimeScaleOrigin(obj);
        }

        /// <summary>
        /// A bar container is placed and sized on the time scale it inherits once its dates are
        /// bound.
        /// </summary>
        private static void OnDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            var start = (DateTime?)d.GetValue(StartDateProperty);
            var finish = (DateTime?)d.GetValue(FinishDateProperty);
            if (element == null || start == null)
                return;
            double unitsPerSecond = (double)d.GetValue(GanttBase.UnitsPerSecondProperty);
            Canvas.SetLeft(element, (start.Value - GanttBase.GetTimeScaleOrigin(d)).TotalSeconds * unitsPerSecond);
            if (finish != null)
                element.Width = Math.Max(0, (finish.Value - start.Value).TotalSeconds * unitsPerSecond);
        }

        #endregion

        #region Data

        public static readonly DependencyProperty ActivitySourceProperty = DependencyProperty.Register("ActivitySource", typeof(IEnumerable), typeof(BarContainerBase));

        public static readonly DependencyProperty RelationshipSourceProperty = DependencyProperty.Register("RelationshipSource", typeof(IEnumerable<Relationship>), typeof(BarContainerBase));

        public IEnumerable ActivitySource
        {
            get { return (IEnumerable)GetValue(ActivitySourceProperty); }
            set { SetValue(ActivitySourceProperty, value); }
        }

        public IEnumerable<Relationship> RelationshipSource
        {
            get { return (IEnumerable<Relationship>)GetValue(RelationshipSourceProperty); }
            set { SetValue(RelationshipSourceProperty, value); }
        }

        public string StartDatePath { get; set; }

        public string FinishDatePath { get; set; }

        public string ActivityKeyPath { get; set; }

        #endregion

        #region Settings

        /// <summary>
        /// The bars drawn in each activity's container (the bar, progress, critical highlight).
        /// </summary>
        public List<BarBase> Bars
        {
            get { return _bars; }
        }

        /// <summary>
        /// The labels around each bar.
        /// </summary>
        public IList<BarLabelBase> Labels
        {
            get { return _labels; }
        }

        public ControlTemplate BarContainerTemplate { get; set; }

        public Style LabelContainerStyle { get; set; }

        public Control GroupHeader { get; set; }

        public DataDateLine DataDateLine { get; set; }

        public double BarHeight { get; set; }

        public double LineSpacing { get; set; }

        public bool ShowCaptions { get; set; }

        public bool ShowGroupCaptions { get; set; }

        public bool TruncateLabels { get; set; }

        public IEnumerable<GroupSortFieldInfo> GroupFields { get; set; }

        public IEnumerable<GroupSortFieldInfo> SortFields { get; set; }

        public bool DrawRelationships { get; set; }

        public DrawRelationship DrawRelationshipsOption { get; set; }

        public LineStyleOptions CriticalLineStyle { get; set; }

        public LineStyleOptions DrivingLineStyle { get; set; }

        public LineStyleOptions NormalLineStyle { get; set; }

        public PlacementMethod Placement { get; set; }

        public double ToleranceForBarPlacement { get; set; }

        public int MaximumLanesToMoveUp { get; set; }

        #endregion

        #region Lanes

        /// <summary>
        /// The lane of each activity (by key), as the arrangement rules assigned them.
        /// </summary>
        public IDictionary<int, int?> LanesSource { get; set; }

        public ICollectionView ElementsCollectionView
        {
            get { return _elementsCollectionView ?? (_elementsCollectionView = CollectionViewSource.GetDefaultView(Elements)); }
        }

        /// <summary>
        /// Makes the view of the bar elements: grouped by the visible group fields and sorted by
        /// them and then by the visible sort fields, each read from the bar's activity.
        /// </summary>
        public void CreateCollectionView()
        {
            var view = new ListCollectionView((IList)Elements);
            var groupFields = (GroupFields ?? Enumerable.Empty<GroupSortFieldInfo>()).Where(x => x.Visible).ToList();
            foreach (GroupSortFieldInfo field in groupFields)
            {
                view.GroupDescriptions.Add(new PropertyGroupDescription(ActivityPath(field)));
            }
            foreach (GroupSortFieldInfo field in groupFields.Concat((SortFields ?? Enumerable.Empty<GroupSortFieldInfo>()).Where(x => x.Visible)))
            {
                view.SortDescriptions.Add(new SortDescription(ActivityPath(field), field.SortOrder));
            }
            _elementsCollectionView = view;
        }

        private static string ActivityPath(GroupSortFieldInfo field)
        {
            return "Bar.DataContext" + (field.FieldName.StartsWith("[") ? "" : ".") + field.FieldName;
        }

        /// <summary>
        /// Places the bars in their lanes once LanesSource is set.
        /// </summary>
        public virtual void ArrangeActivities()
        {
        }

        #endregion

        public override void Reset()
        {
            base.Reset();
            LanesSource = null;
            _elementsCollectionView = null;
        }
    }
}
