/*
 * Stores two label lists, exposed as CrossedPrvs and CrossedNext, plus an InfoCrossed value. It
 * has no logic of its own, so callers fill and read the lists directly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Charting.Wpf
{
    internal class Cursor
    {
        private List<Label> _prvs;
        private List<Label> _next;
        private InfoCrossed _ic;

        /// <summary>
        /// Both lists start empty rather than null. The InfoCrossed field keeps its default until
        /// CrossedLabels is set, and the setters accept any list, including null.
        /// </summary>
        public Cursor()
        {
            _prvs = new List<Label>();
            _next = new List<Label>();
        }

        public List<Label> CrossedPrvs
        {
            get
            { return _prvs; }
            set
            { _prvs = value; }
        }

        public List<Label> CrossedNext
        {
            get
            { return _next; }
            set
            { _next = value; }
        }

        public InfoCrossed CrossedLabels
        {
            get
            { return _ic; }
            set
            { _ic = value; }
        }
    }
}
