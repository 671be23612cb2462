/*
 * Exposes a fixed set of three named routing cost presets, "Minimum", "Normal" and "Maximum",
 * built once in a static initializer and handed out through a single read-only property.
 */
namespace Drarotro.Look.Domain
{
    using System.Collections.Generic;
    using System.Windows;
    using Drarotro.Look.BusinessProcesses.Interfaces.ValidationRules;
    using Drarotro.Look.Constants;
    using Drarotro.Look.Domain.GanttOptions;
    using Drarotro.Look.Infrastructure;

    /// <summary>
    /// Static class to encapsulate the Set of Pre-Configured Routing Options. 
    /// </summary>
    public static class AvailableNamedRoutingOptions
    {
        /// <summary>
        /// The list is filled once, when the class is first used. All three presets share
        /// LengthCost 2 and differ in crossing cost, turn cost, grid size and quick router
        /// granularity.
        /// </summary>
        private static IList<RoutingCostOptions> _routingOptions = new List<RoutingCostOptions>
        {
            new RoutingCostOptions 
            {
                Name = "Minimum",
                LengthCost = 2,
                CrossingCost = 0,
                TurnCost = 1,
                GridSize = 50,
                QuickRouterGranularity = 2
            },
            new RoutingCostOptions
            {
                Name = "Normal",
                LengthCost = 2,
                CrossingCost = 1,
                TurnCost = 1,
                GridSize = 20,
                QuickRouterGranularity = 0
            },
            new RoutingCostOptions
            {
                Name = "Maximum",
                LengthCost = 2,
                CrossingCost = 2,
                TurnCost = 2,
                GridSize = 2,
                QuickRouterGranularity = 1
            }
        };

        /// <summary>
        /// Hands back the backing list itself, typed as IEnumerable, so presets come out in
        /// declaration order: Minimum, Normal, Maximum.
        /// </summary>
        public static IEnumerable<RoutingCostOptions> RoutingOptions
        {
            get { return _routingOptions; }
        }
    }
}
