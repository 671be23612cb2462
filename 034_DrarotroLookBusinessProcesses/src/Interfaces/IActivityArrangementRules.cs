/*
 * Declares a contract that returns an int-keyed map of nullable lane numbers for a collection
 * view, given a placement method, a tolerance and a settable limit.
 */
using Drarotro.Look.Constants;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
namespace Drarotro.Look.BusinessProcesses.Interfaces
{
    public interface IActivityArrangementRules
    {
        int MaxLanesToMoveUp { get; set; }
        IDictionary<int, int?> GetActivityLaneAssignments(ICollectionView elementsCollection, PlacementMethod placement, double tolarance);
    }
}
