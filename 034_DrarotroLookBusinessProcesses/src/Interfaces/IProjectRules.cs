/*
 * Declares four read-only project dates and a method that returns a timescale date for a boundary,
 * with a flag marking start dates.
 */
using System;
using Drarotro.Look.Constants;

namespace Drarotro.Look.BusinessProcesses.Interfaces
{
    public interface IProjectRules
    {
        DateTime EarliestStartDate { get; }
        DateTime LatestFinishDate { get; }
        DateTime DataDate { get; }
        DateTime EarliestDataDate { get; }
        DateTime GetTimeScaleDate(TimescaleBoundary aBoundary, bool isStartDate);
    }
}
