/*
 * Describes an item drawn on a Gantt main panel. It has a time scale with a start and an end, a
 * unit rate, its WPF elements and a template, and it can be refreshed or reset.
 */
using Drarotro.Look.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Drarotro.Look.Components
{
    public interface IArtifact
    {
        DateTime TimeScaleOrigin { get; }
        DateTime TimeScaleEnd { get; }
        double UnitsPerSecond { get; }
        IGanttMainPanel MainPanel { get; set; }
        IList<UIElement> Elements { get; }
        ControlTemplate ItemTemplate { get; set; }

        void Refresh();
        void Reset();
    }
}
