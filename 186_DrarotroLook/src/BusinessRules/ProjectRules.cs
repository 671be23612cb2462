/*
 * Computes project-wide boundary dates from the project list in the shared
 * DomainRepository.DomainContext, and turns a timescale boundary choice into a concrete date. The
 * three aggregate properties take the minimum or maximum of a project date and fall back to
 * DateTime.MinValue when the aggregate comes back null. GetTimeScaleDate picks between those
 * aggregates and calendar periods built around CurrentSystemDate. The Gantt options dialog calls
 * it to fill in the timescale origin and end.
 */
using System;
using System.Linq;
using Microsoft.Practices.Unity;
using Drarotro.Look.BusinessProcesses.Interfaces;
using Drarotro.Look.Constants;
using Drarotro.Look.Domain;

namespace Drarotro.Look.BusinessRules
{
    public class ProjectRules : IProjectRules
    {
        IDataProvider _provider;

        public ProjectRules([Dependency]IDataProvider dataProvider)
        {
            _provider = dataProvider;
        }

        public DateTime EarliestStartDate
        {
            get
            {
                DateTime? retValue = DomainRepository.DomainContext.Projects.Min(x => x.StartDate);
                if (retValue.HasValue)
                {
                    return retValue.Value;
                }
                // MinValue doubles as the "no date" result, so callers cannot tell it apart from a
                // real date.
                return DateTime.MinValue;
            }
        }

        public DateTime LatestFinishDate
        {
            get
            {
                // The empty case also falls back to MinValue, not MaxValue, so with no finish
                // dates the "latest finish" sorts before any start.
                DateTime? retValue = DomainRepository.DomainContext.Projects.Max(x => x.FinishDate);
                if (retValue.HasValue)
                {
                    return retValue.Value;
                }
                return DateTime.MinValue;
            }
        }

        public DateTime EarliestDataDate
        {
            get
            {
                // Projects whose DataDate is null (compared here against new DateTime?()) are
                // filtered out before Min, so only real data dates compete.
                DateTime? retValue =  DomainRepository.DomainContext.Projects.Where(x => x.DataDate != new DateTime?()).Min(x => x.DataDate);
                if (retValue.HasValue)
                {
                    return retValue.Value;
                }
                return DateTime.MinValue;
            }
        }

        public DateTime DataDate
        {
            get
            {
                // The earliest data date, or DateTime.MinValue when every project lacks one.
                return EarliestDataDate;
               
            }
        }

        /// <summary>
        /// Every current-day, current-week and current-month boundary in GetTimeScaleDate is
        /// derived from this value, and being virtual it can be overridden.
        /// </summary>
        public virtual DateTime CurrentSystemDate
        {
            get { return DateTime.Today; }
        }

        public DateTime GetTimeScaleDate(TimescaleBoundary aBoundary, bool isStartDate)
        {

            switch (aBoundary)
            {
                case TimescaleBoundary.CurrentDay:
                    // The start is midnight of today; the end is the same date at 23:59:59.
                    return isStartDate ? CurrentSystemDate.Date : CurrentSystemDate.Date.Add(new TimeSpan(23, 59, 59));
                case TimescaleBoundary.CurrentMonth:
                    // The end uses DaysInMonth, so a 30-day month ends on day 30 at 23:59:59 and
                    // February follows leap years.
                    return isStartDate ? new DateTime(CurrentSystemDate.Year, CurrentSystemDate.Month, 1) : new DateTime(CurrentSystemDate.Year, CurrentSystemDate.Month, DateTime.DaysInMonth(CurrentSystemDate.Year, CurrentSystemDate.Month), 23, 59, 59);
                case TimescaleBoundary.CurrentWeek:
                    // Weeks run Sunday to Saturday because DayOfWeek numbers Sunday as 0. On a
                    // Wednesday (3), the start is today minus 3 days and the end is today plus 3
                    // days at 23:59:59.
                    return isStartDate ? CurrentSystemDate.AddDays(-Convert.ToInt32(CurrentSystemDate.DayOfWeek)) : CurrentSystemDate.AddDays(6 - Convert.ToInt32(CurrentSystemDate.DayOfWeek)).Date.Add(new TimeSpan(23, 59, 59));
                case TimescaleBoundary.ProjectStart:
                    return this.EarliestStartDate;
                case TimescaleBoundary.ProjectFinish:
                    return this.LatestFinishDate;
                case TimescaleBoundary.DataDate:
                    return this.DataDate;
            }
            // Custom, and any value not listed, returns MinValue; the dialog never asks for
            // Custom.
            return DateTime.MinValue;
        }
    }
}
