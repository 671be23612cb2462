/*
 * Event data pairing an integer series id with a Point; both are public fields set once by the
 * constructor.
 */
using System;
using System.Windows;

namespace IxvoTran.RealTimeCharting.Wpf
{
    public class TriggerSymbolChangedEventArgs : EventArgs
    {
        public int nSeriesId;
        public Point newTriggerLocation;

        public TriggerSymbolChangedEventArgs(int seriesId, Point pt) 
        {
            nSeriesId = seriesId;
            newTriggerLocation = pt;
        }
    }
}
