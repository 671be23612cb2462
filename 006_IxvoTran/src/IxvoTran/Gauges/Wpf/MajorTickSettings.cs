using System;
using System.Windows;

namespace IxvoTran.Gauges.Wpf
{
    /// <summary>
    /// Represents settings for the major ticks of a scale.
    /// </summary>
    public class MajorTickSettings : TickSettings
    {
        /// <summary>
        /// Cached so the default style key below uses the same owner type.
        /// </summary>
        private static readonly Type typeOfControl = typeof(MajorTickSettings);

        static MajorTickSettings()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeOfControl,
                new FrameworkPropertyMetadata(typeOfControl));
        }

        /// <include file='../Common/MajorTickSettings.xml' path='members/Constructor[@name="ctor"]/*'/>
        public MajorTickSettings()
        {
        }

        ///<include file='../Common/MajorTickSettings.xml' path='members/Property[@name="TickType"]/*'/>
        public override TickType TickType
        {
            // Fixed, so tick generation treats these settings as major ticks.
            get { return TickType.Major; }
        }
    }
}
