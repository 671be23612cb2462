/*
 * Carries a tab item as event data, with a subclass that also records the From and To positions of
 * a moved tab.
 */
using System;

namespace IxvoTran.Diagramming
{
    class TabEventArgs : EventArgs
    {
        private DiagramTabItem _tabItem;

        public TabEventArgs(DiagramTabItem e)
        {
            _tabItem = e;
        }

        public DiagramTabItem TabItem
        {
            get { return _tabItem; }
        }
    }

    class TabMovedEventArgs : TabEventArgs
    {
        private int _from;
        private int _to;

        /// <summary>
        /// Both positions are stored exactly as passed, with no range or order check, so a move
        /// from 2 to 0 reports From 2 and To 0.
        /// </summary>
        public TabMovedEventArgs(DiagramTabItem e, int from, int to)
            : base(e)
        {
            _from = from;
            _to = to;
        }

        public int From
        {
            get { return _from; }
        }

        public int To
        {
            get { return _to; }
        }
    }
}
